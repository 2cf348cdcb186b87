/*
 * Tests the Delphi formatting engine in two ways. runOn starts the command-line program on a file
 * written to a fresh temporary directory and reads back the rewritten file. check calls Run.format
 * in process with an option string laid over the defaults. Both paths format their own output a
 * second time and require it to be unchanged, so every expected text must be a fixed point of the
 * formatter. The full sample is checked loosely by isFormatted: same non-whitespace text, no run
 * of blank lines, a line limit and chosen fragments. The small cases are compared exactly by
 * check.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Formatter.Tests
{
    // The Delphi engine: as users run it, then each option group through the program's own formatter.
    // In expected outputs '|' separates lines.
    public class DelphiTests
    {
        /// <summary>
        /// One unit that packs in many Delphi constructs, written cramped: several statements per
        /// line, no spaces around operators, three blank lines in a row, a brace comment, an asm
        /// block, text after a label and one statement well over 80 characters. isFormatted relies
        /// on all of its non-whitespace text surviving formatting unchanged apart from letter case.
        /// </summary>
        private const string SAMPLE = @"unit Sample;
interface
uses SysUtils,Classes;
type
  TKind=(kOne,kTwo);
    TShape=class(TObject)
  private
  FName:string;FSize:Integer;
  public
  constructor Create(AName:string;ASize:Integer=10);
  function Area:Double;virtual;abstract;
  property Name:string read FName write FName;
  end;
  IShape=interface['{8D2F5A10-0000-4000-8000-000000000001}'] function Area:Double; end;
  TList2<T:class>=class(TInterfacedObject,IShape) strict private class var FCount:Integer; [Weak] FOwner:T;
  public class function Make:TList2<T>;static; end;
  TStrHelper=record helper for string function Twice:string; end;
  TVar=packed record case Kind:Byte of 0:(I:Integer); 1:(D:Double); end;
const Names:array[0..1] of string=('a','b');
resourcestring SHello='Hello';
threadvar TV:Integer;
implementation
constructor TShape.Create(AName:string;ASize:Integer);
label L1; var I:Integer;
  procedure Inner;begin Writeln(AName:10) end;
begin
  inherited Create;FName:=AName;FSize:=ASize;
if A>B then X:=1 else begin Y:=2;Z:=3 end;



  for I:=0 to 10 do if I mod 2=0 then Continue;
  while I<10 do Inc(I); repeat Dec(I) until I<=0;
  case I of 1:Writeln('one'); 2,3:begin Writeln('two') end; else Writeln('other'); end;
  try X:=-1; except on E:Exception do raise Exception.Create('x'#13#10'y'); end;
  try Foo; finally Bar; end;
  with Self do FName:=AName; {comment}
  for var S in List do Writeln(S);
  FProc:=procedure(A:Integer) begin Writeln(A) end;
  Result := VeryLongFunctionNameNumberOne(ArgumentNumberOne, ArgumentNumberTwo) + VeryLongFunctionNameNumberTwo(ArgumentNumberThree, ArgumentNumberFour);
  goto L1; L1: Foo;
  asm MOV EAX,1
  end;
end;
initialization Counter:=1;
end.
";

        /// <summary>
        /// Puts the switches first and the file name last, then requires exit code 0. The formatter
        /// rewrites the file in place, so the result is read back from disk. CRLF is turned into LF
        /// there so expected fragments can use plain newlines. The process output is captured here
        /// but never checked.
        /// </summary>
        private static string runOn(string dir, string file, params string[] args)
        {
            string output;
            Assert.Equal(0, Run.formatter(dir, out output, args.Concat(new[] { file }).ToArray()));
            return File.ReadAllText(Path.Combine(dir, file)).Replace("\r\n", "\n");
        }

        /// <summary>
        /// Removes every whitespace character and lowercases the rest, so two texts compare equal
        /// when they differ only in layout and case. For example, 'X:=1;' and 'x := 1;' both give
        /// 'x:=1;'.
        /// </summary>
        private static string tokens(string s)
        {
            return Regex.Replace(s, @"\s", "").ToLowerInvariant();
        }

        /// <summary>
        /// Passes only if all four checks hold: the result has the same tokens as SAMPLE, it has no
        /// two blank lines in a row, no line is longer than 80 characters, and each given fragment
        /// is found after its '|' separators become newlines.
        /// </summary>
        private static void isFormatted(string result, params string[] parts)
        {
            Assert.Equal(tokens(SAMPLE), tokens(result));
            // Three newlines in a row would mean two empty lines. The three blank lines in SAMPLE
            // must therefore come out as at most one.
            Assert.DoesNotContain("\n\n\n", result);
            // The long 'Result :=' statement in SAMPLE is over 80 characters, so this passes only
            // if the formatter wraps it. The offending line is passed as the failure message.
            Assert.All(result.Split('\n'), l => Assert.True(l.Length <= 80, l));
            foreach (string part in parts)
                Assert.Contains(part.Replace("|", "\n"), result);
        }

        [Fact]
        public void formatsAUnitAsUsersRunIt()
        {
            string dir = Run.newDir();
            // Each run gets its own directory from Run.newDir, so the file can be rewritten in
            // place without touching other tests.
            File.WriteAllText(Path.Combine(dir, "sample.pas"), SAMPLE);
            string result = runOn(dir, "sample.pas", "-silent", "-delphi");
            // Each fragment pins one area of the layout. They cover if/else with a begin block,
            // visibility sections with one field per line, case labels with else, try/except with
            // on, label and var sections with a nested procedure, a generic class with strict
            // private and class var, and goto, a label, asm and initialization near the end.
            isFormatted(result, "  if A > B then|    X := 1|  else|  begin|    Y := 2;|    Z := 3|  end;",
                "  TShape = class(TObject)|  private|    FName: string;|    FSize: Integer;|  public|",
                "  case I of|    1:|      Writeln('one');|    2, 3:|      begin|        Writeln('two')|      end;|  else|    Writeln('other');|  end;",
                "  try|    X := -1;|  except|    on E: Exception do|      raise Exception.Create('x'#13#10'y');|  end;",
                "label|  L1;||var|  I: Integer;|  procedure Inner;|  begin|    Writeln(AName:10)|  end;|begin|",
                "  TList2<T: class> = class(TInterfacedObject, IShape)|  strict private|  class var|    FCount: Integer;|    [Weak] FOwner: T;|  public|",
                "  goto L1;|L1:|  Foo;|  asm|    MOV EAX,1|  end;|end;||initialization|  Counter := 1;|end.");
            // Runs the program a second time on its own output and requires the file to be
            // unchanged, so formatting an already formatted unit must be a no-op.
            Assert.Equal(result, runOn(dir, "sample.pas", "-silent", "-delphi"));
        }

        /// <summary>
        /// Compares the whole output to the expected text, with '|' turned into newlines and one
        /// final newline added, so every expected output ends with exactly one line break. It then
        /// formats the result again and requires it to be unchanged.
        /// </summary>
        private static void check(string options, string source, string expected)
        {
            // Run.format puts LineBreak=Unix before the given options, which is why plain '\n'
            // matches here.
            string result = Run.format("delphi", source, options);
            Assert.Equal(expected.Replace("|", "\n") + "\n", result);
            Assert.Equal(result, Run.format("delphi", result, options));
        }

        /// <summary>
        /// Options are Name=Value pairs separated by semicolons. Any option not named keeps its
        /// default, because Run.format restores the previous options after each call. In the first
        /// case, one level of nesting sits at column 4 and stays four spaces. The block contents at
        /// column 8 become a single tab, since tabSize is 8.
        /// </summary>
        [Theory]
        [InlineData("indentSize=4;useTabs=True;tabSize=8", "procedure P;begin if A then begin X:=1 end; end;",
            "procedure P;|begin|    if A then|    begin|\tX := 1|    end;|end;")]
        [InlineData("IndentBlockContents=False;IndentBeginAndEnd=True", "procedure P;begin if A then begin X:=1 end; end;",
            "procedure P;|begin|if A then|  begin|  X := 1|  end;|end;")]
        [InlineData("IndentCaseLabels=False;IndentCaseContents=False;ExtraIndentAfterElseInCase=True", "procedure P;begin case I of 1:A; else B; end; end;",
            "procedure P;|begin|  case I of|  1:|  A;|    else|      B;|  end;|end;")]
        [InlineData("IndentClassDefinitionBody=True", "type TA=class F:Integer; private G:Integer; end;",
            "type|  TA = class|    F: Integer;|    private|      G: Integer;|  end;")]
        [InlineData("IndentFunctionImplementationBody=True;IndentInnerFunctionImplementation=False", "procedure P;var I:Integer; procedure Q; begin end; begin Q; end;",
            "procedure P;|  var|    I: Integer;|  procedure Q;|    begin|    end;|  begin|    Q;|  end;")]
        [InlineData("IndentAfterSections=True", "unit U; interface var X:Integer; implementation end.",
            "unit U;||interface||  var|    X: Integer;||implementation||end.")]
        [InlineData("IndentFunctionImplementationBody=True", "unit U; interface procedure A; type T=Integer; implementation end.",
            "unit U;||interface||procedure A;||type|  T = Integer;||implementation||end.")]
        [InlineData("IndentComments=WithAdditionalIndent;IndentCompilerDirectives=True", "procedure P;begin\n{c}\n{$IFDEF D}\nX:=1;\n{$ENDIF}\nend;",
            "procedure P;|begin|    { c }|  {$IFDEF D}|  X := 1;|  {$ENDIF}|end;")]
        [InlineData("IndentComments=No", "procedure P;begin\n      {c}\nX:=1;\nend;", "procedure P;|begin|      { c }|  X := 1;|end;")]
        [InlineData("DecreaseLabelsIndent=ToLeftMargin;IndentAsm=False", "procedure P;begin begin L1: X:=1; asm MOV EAX,1 end; end; end;",
            "procedure P;|begin|  begin|L1:|    X := 1;|    asm|    MOV EAX,1|    end;|  end;|end;")]
        [InlineData("DecreaseLabelsIndent=None", "procedure P;begin L1: X:=1; end;", "procedure P;|begin|  L1:|  X := 1;|end;")]
        public void indentation(string options, string source, string expected)
        {
            check(options, source, expected);
        }

        /// <summary>
        /// In the first case the unary minus keeps only its space after. The space it would take
        /// before sits next to ':=' with AssignSpaces=None, and ResolveSpaceConflictAs=NoSpace
        /// settles this as 'X:=- A'. The sixth case uses '(.' and '.)', Pascal's other spelling of
        /// square brackets, which must survive with only comma spacing changed. The last case keeps
        /// box-like comments as written but adds inner spaces to '{TFoo}'.
        /// </summary>
        [Theory]
        [InlineData("AssignSpaces=None;MathOperatorSpaces=None;UnaryPreOperatorSpaces=BeforeAndAfter;ResolveSpaceConflictAs=NoSpace",
            "procedure P;begin X:=-A+B*(C-D); end;", "procedure P;|begin|  X:=- A+B*(C-D);|end;")]
        [InlineData("ColonSpaces=BeforeAndAfter;ColonInFormatSpaces=AfterOnly;CommaSpaces=BeforeAndAfter;SemicolonSpaces=BeforeAndAfter",
            "procedure P(A:Integer;B:Byte);begin Writeln(X:10,A); end;", "procedure P(A : Integer ; B : Byte) ;|begin|  Writeln(X: 10 , A) ;|end ;")]
        [InlineData("BracketSpaces=True;SquareBracketSpaces=True;TemplateBracketSpaces=True;SpaceAfterFunction=Yes",
            "procedure P;begin L:=TList<Integer>.Create(A[1]); end;", "procedure P;|begin|  L := TList< Integer >.Create ( A[ 1 ] );|end;")]
        [InlineData("CommentStartInlineSpaces=None;CommentBracesSpaces=None", "procedure P;begin X:=1; { c } //x\nend;",
            "procedure P;|begin|  X := 1;{c}//x|end;")]
        [InlineData("CommentStartInlineSpaces=AsIs;CommentBracesSpaces=Inner;AssignSpaces=AsIs;ResolveSpaceConflictAs=AsIs",
            "procedure P;begin X:= -1;{c}//x\nend;", "procedure P;|begin|  X:= -1;{ c }//x|end;")]
        [InlineData("", "procedure WriteLn(M:string);begin S:=(.X,Y.); if C in (.1..5.) then end;",
            "procedure WriteLn(M: string);|begin|  S := (.X, Y.);|  if C in (.1..5.) then|end;")]
        [InlineData("", "procedure P;begin\n{*****}\n{  Box  }\n{TFoo}\nend;", "procedure P;|begin|  {*****}|  {  Box  }|  { TFoo }|end;")]
        public void spaces(string options, string source, string expected)
        {
            check(options, source, expected);
        }

        /// <summary>
        /// Later cases pin behaviour that does not depend on options. Text after the final 'end.'
        /// is kept exactly as written, including its indentation and the word 'end'. A comment
        /// after 'else' stays on that line, while each nested 'if' indents one level further. With
        /// TrimSource=False, trailing spaces and the final empty line are kept. With default
        /// options, a user's line break in an enum is kept, while a const array initializer is
        /// split one element per line.
        /// </summary>
        [Theory]
        [InlineData("NewLineAfterSemicolon=False;NewLineBeforeThen=True;NewLineBetweenElseAndIf=True", "procedure P;begin X:=1;Y:=2; if A then B else if C then D; end;",
            "procedure P;|begin|  X := 1; Y := 2;|  if A|  then|    B|  else|    if C|    then|      D;|end;")]
        [InlineData("NewLineBeforeBeginInControlBlock=No;NewLineAfterBeginInControlBlock=No;NewLineBeforeSimpleInstructionInControlBlock=No;NewLineBeforeSimpleInstructionInTryCatchBlock=No",
            "procedure P;begin if A then begin X:=1 end; while B do Y; repeat Y until B; try Z finally W end; end;",
            "procedure P;|begin|  if A then begin X := 1|  end;|  while B do Y;|  repeat Y|  until B;|  try Z|  finally W|  end;|end;")]
        [InlineData("RemoveNewLinesInEndElseBegin=True;RemoveNewLinesInEndElseIf=True", "procedure P;begin if A then begin X end else begin Y end; if A then begin X end else if B then Y; end;",
            "procedure P;|begin|  if A then|  begin|    X|  end else begin|    Y|  end;|  if A then|  begin|    X|  end else if B then|    Y;|end;")]
        [InlineData("NewLineAfterBeginInMethodDefinition=No;NewLineAfterOtherBegin=No;NewLineAfterLabel=No", "procedure P;begin X; begin Y end; L1: Z; end;",
            "procedure P;|begin X;|  begin Y|  end;|L1: Z;|end;")]
        [InlineData("NewLineAfterUses=Yes;NewLineForEachUseElement=Yes;NewLineForEachVarAndConstElement=No;NewLineForEachLabelElement=Yes",
            "program X; uses A,B; var I:Integer;J:Integer; label L1,L2; begin end.",
            "program X;|uses|  A,|  B;||var|  I: Integer; J: Integer;||label|  L1,|  L2;|begin|end.")]
        [InlineData("NewLineAfterUses=No;NewLineForEachUseElement=No", "program X; uses\nA,\nB; begin end.", "program X;|uses A, B;|begin|end.")]
        [InlineData("NewLineInClassInheritances=Yes;NewLineInPropertyDeclaration=True;NewLineFunctionType=Yes;NewLineParamTypesInFunction=Yes",
            "type TA=class(TB,IC) function F(A:Integer;B:Byte):Integer; property X:Integer read FX write FX; end;",
            "type|  TA = class(|    TB,|    IC)|    function F(A: Integer;|      B: Byte)|      : Integer;|    property X: Integer|      read FX|      write FX;|  end;")]
        [InlineData("NewLineParamValuesInFunction=Yes;FormatArrayInitialization=No", "const A:array[0..1] of Integer=(1,2); procedure P;begin Foo(1,2); end;",
            "const|  A: array[0..1] of Integer = (1, 2);||procedure P;|begin|  Foo(1,|    2);|end;")]
        [InlineData("NewLineParamValuesInFunction=Yes", "procedure P;begin if F(A,B) then end;", "procedure P;|begin|  if F(A,|    B) then|end;")]
        [InlineData("FormatArrayInitialization=AsIs;NewLineFunctionAnonym1=True;NewLineFunctionAnonym2=True", "const A:array[0..1] of Integer=(1,\n2); procedure P;begin F:=procedure begin X end; end;",
            "const|  A: array[0..1] of Integer = (1,|    2);||procedure P;|begin|  F :=|    procedure|    begin|      X|    end;|end;")]
        [InlineData("KeepUserLinebreaks=True", "procedure P;begin X:=\n1; Y:=2; end;", "procedure P;|begin|  X :=|    1;|  Y := 2;|end;")]
        [InlineData("", "program X; begin end.\nHistory:\n  v1 - end of file\n", "program X;|begin|end.|History:|  v1 - end of file")]
        [InlineData("", "type TA=class abstract (TObject) end; TD=class helper(TC) for TObject end;", "type|  TA = class abstract(TObject)|  end;|  TD = class helper(TC) for TObject|  end;")]
        [InlineData("", "procedure P;begin if A then X else // c\nif B then Y else {c}\nif C then Z; end;",
            "procedure P;|begin|  if A then|    X|  else // c|    if B then|      Y|    else { c }|      if C then|        Z;|end;")]
        [InlineData("", "const K:Integer=(1+2)*3; G:Integer=(1 shl 4);", "const|  K: Integer = (1 + 2) * 3;|  G: Integer = (1 shl 4);")]
        [InlineData("", "type TA=class procedure F; noreturn; end; procedure F(const M:string); noreturn; var X:Integer; begin end;",
            "type|  TA = class|    procedure F; noreturn;|  end;||procedure F(const M: string); noreturn;|var|  X: Integer;|begin|end;")]
        [InlineData("TrimSource=False", "procedure P;begin   \nend;   \n\n", "procedure P;|begin   |end;   |")]
        [InlineData("", "type TE=(A,B,\nC); const N:array[0..1] of Byte=(1,2);", "type|  TE = (A, B,|    C);||const|  N: array[0..1] of Byte = (|    1,|    2);")]
        public void lineBreaks(string options, string source, string expected)
        {
            check(options, source, expected);
        }

        /// <summary>
        /// LineBreak given after the LineBreak=Unix that Run.format prepends still takes effect, so
        /// the later of two equal names wins. Windows gives CRLF and Mac a lone CR, including for
        /// the final line break.
        /// </summary>
        [Fact]
        public void lineBreakCharacters()
        {
            Assert.Equal("begin\r\nend.\r\n", Run.format("delphi", "begin end.", "LineBreak=Windows"));
            Assert.Equal("begin\rend.\r", Run.format("delphi", "begin end.", "LineBreak=Mac"));
        }

        /// <summary>
        /// In the first case, NumOfEmptyLinesAroundSectionKeyword=0 removes the blank line after
        /// 'unit U;', and NumOfEmptyLinesBeforeTypeKeyword=2 puts two blank lines before 'type'.
        /// MaxNumOfEmptyLines=2 cuts the four blank lines before 'const' to two. The third case
        /// puts a blank line before each opening $IFDEF but none between the two closing $ENDIFs.
        /// </summary>
        [Theory]
        [InlineData("MaxNumOfEmptyLines=2;NumOfEmptyLinesAroundSectionKeyword=0;NumOfEmptyLinesBeforeTypeKeyword=2;NumOfEmptyLinesBeforeSubsection=0",
            "unit U; interface type T=Integer; var X:T;\n\n\n\nconst C=1; implementation end.",
            "unit U;|interface|||type|  T = Integer;|var|  X: T;|||const|  C = 1;|implementation|end.")]
        [InlineData("MaxNumOfEmptyLines=2;NumOfEmptyLinesAsSeparatorInInterfaceSection=0;NumOfEmptyLinesAsSeparatorInImplementationSection=2;NumOfEmptyLinesBeforeVisibility=1;NumOfEmptyLinesAroundCompilerDirectives=1",
            "unit U; interface type T=class F:Integer; public G:Integer; end; procedure A; procedure B; implementation\n{$R *.res}\nprocedure A;begin end; procedure B;begin end; end.",
            "unit U;||interface||type|  T = class|    F: Integer;||  public|    G: Integer;|  end;|procedure A;|procedure B;||implementation||{$R *.res}|||procedure A;|begin|end;|||procedure B;|begin|end;|end.")]
        [InlineData("", "unit U; interface implementation\n{$IFDEF D}\nprocedure A;begin end;\n{$IFDEF X}\nprocedure B;begin end;\n{$ENDIF}\n{$ENDIF}\nend.",
            "unit U;||interface||implementation||{$IFDEF D}|procedure A;|begin|end;||{$IFDEF X}|procedure B;|begin|end;|{$ENDIF}|{$ENDIF}|end.")]
        public void emptyLines(string options, string source, string expected)
        {
            check(options, source, expected);
        }

        /// <summary>
        /// NumbersCapitalization reaches the letters inside numbers, so $FF becomes $ff and 1E5
        /// becomes 1e5. FirstUpperCase turns both 'MyVar' and 'myVAR' into 'Myvar'.
        /// AsFirstOccurence keeps each keyword as first written, so BEGIN stays upper case and End
        /// stays mixed. With UPPERCASE keywords, 'string' in a record helper becomes STRING while
        /// Integer is left alone.
        /// </summary>
        [Theory]
        [InlineData("KeywordsCapitalization=UPPERCASE;OtherWordsCapitalization=lowercase;NumbersCapitalization=lowercase;CompilerDirectivesCapitalization=lowercase",
            "procedure P;begin\n{$IfDef D}\nX:=$FF+1E5; end;", "PROCEDURE p;|BEGIN|{$ifdef D}|  x := $ff + 1e5;|END;")]
        [InlineData("KeywordsCapitalization=FirstUpperCase;OtherWordsCapitalization=FirstUpperCase;CompilerDirectivesCapitalization=AsIs",
            "procedure P;begin\n{$IfDef D}\nMyVar:=myVAR; end;", "Procedure P;|Begin|{$IfDef D}|  Myvar := Myvar;|End;")]
        [InlineData("KeywordsCapitalization=AsFirstOccurence;OtherWordsCapitalization=AsIs;NumbersCapitalization=AsIs;CompilerDirectivesCapitalization=FirstUpperCase",
            "procedure P;BEGIN\n{$ifdef D}\nMyVar:=myVAR+$ff; End;", "procedure P;|BEGIN|{$Ifdef D}|  MyVar := myVAR + $ff;|End;")]
        [InlineData("KeywordsCapitalization=UPPERCASE", "type TH=class helper for TObject public end; TS=record helper for string private end; var X:Integer absolute Y;",
            "TYPE|  TH = CLASS HELPER FOR TObject|  PUBLIC|  END;|  TS = RECORD HELPER FOR STRING|  PRIVATE|  END;||VAR|  X: Integer ABSOLUTE Y;")]
        public void capitalization(string options, string source, string expected)
        {
            check(options, source, expected);
        }

        /// <summary>
        /// In the first case, AlignMaxUnalignedLines=1 lets the one line without ':=' (Foo;) sit
        /// inside the run, so X, Longer and Y still align. Both end-of-line comments start at the
        /// same column, two past the end of the widest statement. With AlignMaxColumn=8, VeryLong
        /// is left out because its colon already passes that column, so only X and Long line up.
        /// </summary>
        [Theory]
        [InlineData("AlignAssignments=True;AlignEndOfLineComments=True;AlignMaxUnalignedLines=1", "procedure P;begin X:=1; // a\nLonger:=2;\nFoo; // b\nY:=3; end;",
            "procedure P;|begin|  X      := 1; // a|  Longer := 2;|  Foo;         // b|  Y      := 3;|end;")]
        [InlineData("AlignConst=True;AlignTypeDefs=True", "type T=Integer; LongT=Byte; const C=1; LongC=2;",
            "type|  T     = Integer;|  LongT = Byte;||const|  C     = 1;|  LongC = 2;")]
        [InlineData("AlignInitializations=True;AlignTypeColon=True", "var X:Integer=1; Long:Byte=2;", "var|  X   : Integer = 1;|  Long: Byte    = 2;")]
        [InlineData("AlignTypeNames=True;AlignMaxColumn=8", "var X:Integer; Long:Byte; VeryLong:Byte;", "var|  X:    Integer;|  Long: Byte;|  VeryLong: Byte;")]
        [InlineData("AlignTypeNames=True;AlignTypeColon=True;AlignParameterTypes=True;NewLineParamTypesInFunction=Yes",
            "type R=record A:Integer; Long:Byte; end; procedure P(A:Integer;Long:Byte);",
            "type|  R = record|    A   : Integer;|    Long: Byte;|  end;||procedure P(A: Integer;|  Long       : Byte);")]
        [InlineData("AlignProperties=True;NewLineInPropertyDeclaration=True", "type T=class property X:Integer read FX write SetX default 0; end;",
            "type|  T = class|    property X: Integer|      read    FX|      write   SetX|      default 0;|  end;")]
        public void align(string options, string source, string expected)
        {
            check(options, source, expected);
        }

        /// <summary>
        /// With RightMargin=40 the first case breaks after a comma and after '+' and continues two
        /// spaces deeper. DoNotIndentAfterPos=4 stops indentation from growing past column 4, so
        /// the nested ifs all sit at four spaces. In the fourth case a unit name, a dotted
        /// expression and a short call followed by a line comment stay on one line although they
        /// pass the margin. Compiler directives inside expressions stay joined to their
        /// neighbouring tokens.
        /// </summary>
        [Theory]
        [InlineData("RightMargin=40", "procedure P;begin Result:=FirstFunction(ArgumentOne,ArgumentTwo)+SecondFunction(ArgumentThree); end;",
            "procedure P;|begin|  Result := FirstFunction(ArgumentOne,|    ArgumentTwo) +|    SecondFunction(ArgumentThree);|end;")]
        [InlineData("RightMargin=40;ContinuationIndent=6;IndentBrackets=True", "procedure P;begin Result:=FirstFunction(ArgumentOne,SecondFunction(ArgumentThree,ArgumentFour)); end;",
            "procedure P;|begin|  Result := FirstFunction(ArgumentOne,|          SecondFunction(ArgumentThree,|            ArgumentFour));|end;")]
        [InlineData("RightMargin=30;DoNotIndentAfterPos=4", "procedure P;begin if A then if B then if C then Result:=FirstFunction(ArgumentOne,ArgumentTwo); end;",
            "procedure P;|begin|  if A then|    if B then|    if C then|    Result := FirstFunction(|    ArgumentOne, ArgumentTwo);|end;")]
        [InlineData("RightMargin=30", "unit Company.Product.Module; // comment\ninterface procedure TFoo.LongName(const Alpha: Integer); implementation procedure P;begin Result:=Settings.Current.Value; X:=F(Alpha,Beta); // comment\nend; end.",
            "unit Company.Product.Module; // comment||interface||procedure TFoo.LongName(|  const Alpha: Integer);||implementation||procedure P;|begin|  Result := Settings.Current.Value;|  X := F(Alpha, Beta); // comment|end;|end.")]
        [InlineData("RightMargin=40", "procedure P;begin X:=Foo(A,B,LongConstantName{$IFDEF LONG_DEFINE_NAME} or Other{$ENDIF},C); ConvertWrite(Value,AttrChars,{$IFDEF FPC}@{$ENDIF}Callback); end;",
            "procedure P;|begin|  X := Foo(A, B,|    LongConstantName{$IFDEF LONG_DEFINE_NAME} or|    Other{$ENDIF}, C);|  ConvertWrite(Value,|    AttrChars,{$IFDEF FPC}@{$ENDIF}Callback);|end;")]
        [InlineData("", "procedure P(A: TA; B: TB; inNumTypes: ItemCount; {const} inList: {variable-size-array} EventTypeSpecPtr; inUserData: UnivPtr; outRef: EventHandlerRefPtr);",
            "procedure P(A: TA; B: TB;|  inNumTypes: ItemCount; { const } inList: { variable-size-array }|  EventTypeSpecPtr; inUserData: UnivPtr; outRef: EventHandlerRefPtr);")]
        public void wrap(string options, string source, string expected)
        {
            check(options, source, expected);
        }

        // A source that does not parse still gets what can be done
        [Fact]
        public void sourceThatDoesNotParse()
        {
            // The first source has one begin too few closed, and the second ends straight after
            // 'else'. In both cases what is there is still laid out, and nothing is added for the
            // missing parts.
            check("", "procedure P;begin if A then begin X:=1;\nY:=2; end;", "procedure P;|begin|  if A then|  begin|    X := 1;|    Y := 2;|  end;");
            check("", "procedure P;begin if A then X else", "procedure P;|begin|  if A then|    X|  else");
        }
    }
}
