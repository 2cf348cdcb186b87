/*
 * Kinds of token the formatting code tells apart: words, numbers, strings, operators and
 * punctuation, brackets, directive start and finish, and comments.
 */
namespace Branetec.Modeling.Formatter.Delphi
{
    public enum TokenType
    {
        WORD,
        NUMBER,
        STRING_TYPE,
        OPERATOR,
        EQUALS,
        ASSIGN,
        COLON,
        COMMA,
        SEMICOLON,
        ELLIPSE,
        OPENING_BRACKET,
        CLOSING_BRACKET,
        OPENING_SQBRACKET,
        CLOSING_SQBRACKET,
        DIRECTIVE_START,
        DIRECTIVE_FINISH,
        COMMENT,
        DOT
    }
}
