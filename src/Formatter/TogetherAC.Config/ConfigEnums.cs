/*
 * Declares the enumerations behind configuration and formatter options, such as capitalization,
 * line breaks, spacing, indentation and code pages. Members compare and convert by their numbers,
 * so reordering members or changing explicit values changes the meaning of any number already held
 * elsewhere. Several enums share member names but not numbers, which matters whenever one is cast
 * to another.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
    /// <summary>
    /// Numbering starts at 1, so default(BackImageMode), the value of an unset field, is 0 and
    /// matches no named member.
    /// </summary>
    public enum BackImageMode
    {
        Backdrop = 1,
        Foredrop = 2
    }

    /// <summary>
    /// Also starts at 1: an uninitialised value is 0, which is neither Automatic, All nor None.
    /// </summary>
    public enum AutoAllNoneSelector
    {
        Automatic = 1,
        All = 2,
        None = 3
    }

    /// <summary>
    /// Automatic and All keep the same numbers, 1 and 2, as in AutoAllNoneSelector, so a cast
    /// between the two enums keeps those members.
    /// </summary>
    public enum AutoAllSelector
    {
        Automatic = 1,
        All = 2
    }

    /// <summary>
    /// AsIs is 0 and so the default; the member names lowercase and UPPERCASE are what ToString
    /// returns and what Enum.Parse matches, in that casing.
    /// </summary>
    public enum CAPITALIZATION
    {
        AsIs = 0,
        lowercase = 1,
        UPPERCASE = 2,
        FirstUpperCase = 3,
        AsFirstOccurence = 4
    }

    /// <summary>
    /// Starts at 1, so 0 is not a named format.
    /// </summary>
    public enum ClassDgrMemberFormat
    {
        UML = 1,
        Language = 2
    }

    /// <summary>
    /// Apart from DEFAULT and UNKNOWN, each value is a Windows code page identifier, so casting a
    /// member to int gives the number Encoding.GetEncoding(int) expects.
    /// </summary>
    public enum CodePage
    {
        /// <summary>
        /// DEFAULT and UNKNOWN are negative, outside the 0 to 65535 range of code page identifiers,
        /// so they have to be handled before any lookup by number.
        /// </summary>
        DEFAULT = -1, 
        UNKNOWN = -2,
        ARABIC__ASMO_708 = 708,
        ARABIC__DOS = 720,
        ARABIC__ISO = 28596,
        ARABIC__MAC = 10004,
        ARABIC__WINDOWS = 1256,
        BALTIC__DOS = 775,
        BALTIC__ISO = 28594,
        BALTIC__WINDOWS = 1257,
        CENTRAL_EUROPEAN__DOS = 852,
        CENTRAL_EUROPEAN__ISO = 28592,
        CENTRAL_EUROPEAN__MAC = 10029,
        CENTRAL_EUROPEAN__WINDOWS = 1250,
        CHINESE_SIMPLIFIED__EUC = 51936,
        CHINESE_SIMPLIFIED__GB2312 = 936,
        CHINESE_SIMPLIFIED__HZ = 52936,
        CHINESE_SIMPLIFIED__MAC = 10008,
        CHINESE_TRADITIONAL__BIG5 = 950,
        CHINESE_TRADITIONAL__CNS = 20000,
        CHINESE_TRADITIONAL__ETEN = 20002,
        CHINESE_TRADITIONAL__MAC = 10002,
        CYRILLIC__DOS = 866,
        CYRILLIC__ISO = 28595,
        CYRILLIC__KOI8_R = 20866,
        CYRILLIC__KOI8_U = 21866,
        CYRILLIC__MAC = 10007,
        CYRILLIC__WINDOWS = 1251,
        EUROPA = 29001,
        GERMAN__IA5 = 20106,
        GREEK__DOS = 737,
        GREEK__ISO = 28597,
        GREEK__MAC = 10006,
        GREEK__WINDOWS = 1253,
        GREEK__MODERN__DOS = 869,
        HEBREW__DOS = 862,
        HEBREW__ISO_LOGICAL = 38598,
        HEBREW__ISO_VISUAL = 28598,
        HEBREW__MAC = 10005,
        HEBREW__WINDOWS = 1255,
        IBM_EBCDIC__ARABIC = 20420,
        IBM_EBCDIC__CYRILLIC_RUSSIAN = 20880,
        IBM_EBCDIC__CYRILLIC_SERBIAN_BULGARIAN = 21025,
        IBM_EBCDIC__DENMARK_NORWAY = 20277,
        IBM_EBCDIC__DENMARK_NORWAY_EURO = 1142,
        IBM_EBCDIC__FINLAND_SWEDEN = 20278,
        IBM_EBCDIC__FINLAND_SWEDEN_EURO = 1143,
        IBM_EBCDIC__FRANCE_EURO = 1147,
        IBM_EBCDIC__GERMANY = 20273,
        IBM_EBCDIC__GERMANY_EURO = 1141,
        IBM_EBCDIC__GREEK_MODERN = 875,
        IBM_EBCDIC__GREEK = 20423,
        IBM_EBCDIC__HEBREW = 20424,
        IBM_EBCDIC__ICELANDIC = 20871,
        IBM_EBCDIC__ICELANDIC_EURO = 1149,
        IBM_EBCDIC__INTERNATIONAL_EURO = 1148,
        IBM_EBCDIC__ITALY = 20280,
        IBM_EBCDIC__ITALY_EURO = 1144,
        IBM_EBCDIC__JAPANESE_AND_JAPANESE_KATAKANA = 50930,
        IBM_EBCDIC__JAPANESE_AND_JAPANESE_LATIN = 50939,
        IBM_EBCDIC__JAPANESE_AND_US_CANADA = 50931,
        IBM_EBCDIC__JAPANESE_KATAKANA = 20290,
        IBM_EBCDIC__KOREAN_AND_KOREAN_EXTENDED = 50933,
        IBM_EBCDIC__KOREAN_EXTENDED = 20833,
        IBM_EBCDIC__MULTILINGUAL_LATIN_2 = 870,
        IBM_EBCDIC__SIMPLIFIED_CHINESE = 50935,
        IBM_EBCDIC__SPAIN = 20284,
        IBM_EBCDIC__SPAIN_EURO = 1145,
        IBM_EBCDIC__THAI = 20838,
        IBM_EBCDIC__TRADITIONAL_CHINESE = 50937,
        IBM_EBCDIC__TURKISH_LATIN_5 = 1026,
        IBM_EBCDIC__TURKISH = 20905,
        IBM_EBCDIC__UK = 20285,
        IBM_EBCDIC__UK_EURO = 1146,
        IBM_EBCDIC__US_CANADA = 37,
        IBM_EBCDIC__US_CANADA_EURO = 1140,
        ICELANDIC__DOS = 861,
        ICELANDIC__MAC = 10079,
        ISCII_ASSAMESE = 57006,
        ISCII_BENGALI = 57003,
        ISCII_DEVANAGARI = 57002,
        ISCII_GUJARATHI = 57010,
        ISCII_KANNADA = 57008,
        ISCII_MALAYALAM = 57009,
        ISCII_ORIYA = 57007,
        ISCII_PANJABI = 57011,
        ISCII_TAMIL = 57004,
        ISCII_TELUGU = 57005,
        JAPANESE__EUC = 51932,
        JAPANESE__JIS = 50220,
        JAPANESE__JIS_ALLOW_1_BYTE_KANA___SO_SI = 50222,
        JAPANESE__JIS_ALLOW_1_BYTE_KANA = 50221,
        JAPANESE__MAC = 10001,
        JAPANESE__SHIFT_JIS = 932,
        KOREAN = 949,
        KOREAN__EUC = 51949,
        KOREAN__ISO = 50225,
        KOREAN__JOHAB = 1361,
        KOREAN__MAC = 10003,
        LATIN_3__ISO = 28593,
        LATIN_9__ISO = 28605,
        NORWEGIAN__IA5 = 20108,
        OEM_UNITED_STATES = 437,
        SWEDISH__IA5 = 20107,
        THAI__WINDOWS = 874,
        TURKISH__DOS = 857,
        TURKISH__ISO = 28599,
        TURKISH__MAC = 10081,
        TURKISH__WINDOWS = 1254,
        UNICODE = 1200,
        UNICODE__BIG_ENDIAN = 1201,
        UNICODE__UTF_7 = 65000,
        UNICODE__UTF_8 = 65001,
        US_ASCII = 20127,
        VIETNAMESE__WINDOWS = 1258,
        WESTERN_EUROPEAN__DOS = 850,
        WESTERN_EUROPEAN__IA5 = 20105,
        WESTERN_EUROPEAN__ISO = 28591,
        WESTERN_EUROPEAN__MAC = 10000,
        WESTERN_EUROPEAN__WINDOWS = 1252
    }

    /// <summary>
    /// Yes is 0 here, but in LF_CASE_EX_CPP and LF_CASE_EX_DELPHI No is 0; casting LF_CASE.Yes (0)
    /// to either gives No, while AsIs is 2 in all three.
    /// </summary>
    public enum LF_CASE
    {
        Yes,
        No,
        AsIs
    }

    /// <summary>
    /// None is 0 and the default; members run from 0 to 4 with AsIs last.
    /// </summary>
    public enum USE_SPACE_EX
    {
        None,
        BeforeOnly,
        AfterOnly,
        BeforeAndAfter,
        AsIs
    }

    /// <summary>
    /// ToOneIndent is 0, so an unset UNINDENT means ToOneIndent rather than None (1).
    /// </summary>
    public enum UNINDENT
    {
        ToOneIndent,
        None,
        ToLeftMargin
    }

    /// <summary>
    /// Yes is 0, so an unset value reads as Yes.
    /// </summary>
    public enum SPACE_AFTER
    {
        Yes,
        No
    }

    /// <summary>
    /// Not marked Flags and numbered in sequence, yet Inner (1) OR Outer (2) equals InnerAndOuter
    /// (3).
    /// </summary>
    public enum INNER_OUTER_SPACE
    {
        None,
        Inner,
        Outer,
        InnerAndOuter
    }

    public enum SPACE_CONFLICT
    {
        Space,
        NoSpace,
        AsIs
    }

    /// <summary>
    /// SystemDefault is 0 and therefore the default.
    /// </summary>
    public enum LF_TYPE
    {
        SystemDefault,
        Windows,
        Unix,
        Mac
    }

    /// <summary>
    /// Same members and numbers as LF_CASE_EX_DELPHI, so a cast between those two keeps each
    /// member's meaning.
    /// </summary>
    public enum LF_CASE_EX_CPP
    {
        No,
        Yes,
        AsIs
    }

    public enum LF_CASE_EX_DELPHI
    {
        No,
        Yes,
        AsIs
    }

    /// <summary>
    /// Same order and numbers as LF_CASE: Yes 0, No 1, AsIs 2.
    /// </summary>
    public enum LF_ARRAY_CASE
    {
        Yes,
        No,
        AsIs
    }

    /// <summary>
    /// Yes is 0, so an unset value reads as Yes rather than No (2).
    /// </summary>
    public enum INDENT_COMMENTS
    {
        Yes,
        WithAdditionalIndent,
        No
    }

    /// <summary>
    /// Normal is 0 and the default.
    /// </summary>
    public enum SHORT_FUNC_BODY
    {
        Normal,
        OneLine,
        AsIs
    }

    /// <summary>
    /// No is 0, so an unset value reads as No.
    /// </summary>
    public enum FORCE_BRACES
    {
        No,
        Yes
    }
}
