/*
 * Tests the C++ formatter in two ways: the command-line program is run on a file holding a wide,
 * badly laid-out sample, and short snippets are formatted with option strings and compared with
 * exact expected text. Each snippet check also formats the expected text again, so every case
 * shows that the result stays the same when formatted a second time. Options are
 * semicolon-separated Name=Value pairs, and an empty string means the defaults. Under the
 * defaults, each indentation level in the expected strings is one tab, and lines end in "\n".
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Formatter.Tests
{
    public class CppTests
    {
        // Every construct, badly laid out: several statements a line, odd spaces and indents,
        // three empty lines, a line of 150 characters
        const string sample = @"#include <stdio.h>
#include ""foo.h""
#define MAX(a,b) ((a)>(b)?(a):(b))
#define LONG_MACRO(x) \
    do { x++; } \
    while(0)
#ifdef _WIN32
#pragma once
#endif
namespace app{
namespace detail {
int helper(int a,int b){return a+b;}
}
template<class T,int N=4>class Vec:public Base<T>,protected Other{
public:
Vec():data_(0),size_(N){}
explicit Vec(const T&value,int n) : data_(new T[n]) , size_(n) {for(int i=0;i<n;++i)data_[i]=value;}
~Vec(){delete[] data_;}
T&operator[](int i){return data_[i];}
const T* begin() const {return data_;}
public:
int size()const{return size_;}
private:
T*data_;int size_;
static const int kMax=100;
struct Node{int v;Node*next;};
protected:
__published:
private:
private:
unsigned flags:3;
};
enum Color{RED,GREEN=2,BLUE};
union U{int i;float f;};
extern ""C"" {
int c_func(void);
}
DECLARE_HANDLE(MyHandle)
class IUnknownLike{
BEGIN_INTERFACE
virtual long QueryInterface(void**p)=0;
END_INTERFACE
};
}



static int table[]={1,2,3,4,5,6,7,8};
struct Point{int x,y;} pts[2]={{1,2},{3,4}};
double values[] = { 0x1F, 017, 1.5e-3, 2.0f, 10UL, .5 };
const char*s=""a \""quoted\"" string"",c='\'';
const char*raw=R""(raw \n string)"";
int compute(int a,int b,int c){
int result=0;int i;
if(a>b){result=a;}else if(a<b){result=b;}
else result=c;
for(i=0;i<10;i++)result+=i*2;
while(result>100)result/=2;
do{result--;}while(result>50);
switch(a){
case 1:result=1;break;
case 2:{result=2;break;}
default:result=-1;
}
try{throw 1;}catch(int e){result=e;}catch(...){result=0;}
if(result<0)goto done;
result = result*2+a-b/c%3&&a||!b;
int*p=&result;int&r=*p;
p->x;Point pt;pt.x=++i;i--;
done:
return result;
}
int veryLongFunctionName(int firstParameter, int secondParameter, int thirdParameter, int fourthParameter, int fifthParameter){return firstParameter+secondParameter;}
void f(){int a = compute(1,2,3); int bb = 2; // trailing
a = 5; bb = 66; /* block */ int ccc = a ? bb : 3;
}
";

        // The text without blanks
        static string nonBlank(string text)
        {
            // char.IsWhiteSpace covers spaces, tabs, CR and LF, so any layout change disappears.
            // For example, "int f(){return 1;}" and "int f() {\n\treturn 1;\n}" both give
            // "intf(){return1;}".
            return new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        // Formats file in dir as a user does and checks
        // only blanks change (but a repeated label), lines fit, a second run changes nothing
        static string runOn(string dir, string file, params string[] args)
        {
            string path = Path.Combine(dir, file), source = File.ReadAllText(path), output;
            // The file name comes last, after the options, and exit code 0 is required.
            Assert.Equal(0, Run.formatter(dir, out output, args.Concat(new[] { file }).ToArray()));
            string result = File.ReadAllText(path);
            // The sample's "private:" repeated with no member between is expected to be reduced to
            // one. Since blanks are already gone, the repeat shows up as the adjacent text
            // "private:private:".
            Assert.Equal(nonBlank(source).Replace("private:private:", "private:"), nonBlank(result));
            // Three "\n" in a row would mean two empty lines. The sample's three empty lines after
            // the namespace must therefore come out as at most one.
            Assert.DoesNotContain("\n\n\n", result);
            // Tabs count as four columns. The 150-character line in the sample must be wrapped to
            // fit in 80, and the offending line is shown if one is too long.
            Assert.All(result.Split('\n'), line => Assert.True(line.Replace("\t", "    ").Length <= 80, line));
            // A second run with the same options must leave the file exactly as the first run
            // wrote it.
            Assert.Equal(0, Run.formatter(dir, out output, args.Concat(new[] { file }).ToArray()));
            Assert.Equal(result, File.ReadAllText(path));
            return result;
        }

        [Fact]
        public void formatsFilesAsUsersRunIt()
        {
            string dir = Run.newDir();
            File.WriteAllText(Path.Combine(dir, "sample.cpp"), sample);
            string result = runOn(dir, "sample.cpp", "-silent", "-cpp");
            // By default, "else" goes on its own line after the closing brace, with its "if" kept
            // on the same line.
            Assert.Contains("\n\tif (a > b) {\n\t\tresult = a;\n\t}\n\telse if (a < b) {\n", result);
            // Case labels stay at the switch's level, and their statements go one level deeper.
            Assert.Contains("\n\tswitch (a) {\n\tcase 1:\n\t\tresult = 1;\n\t\tbreak;\n", result);
            // The class sits one tab in because namespace contents are indented, and "public:"
            // stays at the class's level.
            Assert.Contains("\n\tclass Vec : public Base<T>, protected Other {\n\tpublic:\n\t\tVec() : data_(0), size_(N) {}\n", result);
            Assert.Contains("\n\tdo {\n\t\tresult--;\n\t} while (result > 50);\n", result);
            Assert.Contains("\n\t\tT&operator[](int i) {\n\t\t\treturn data_[i];\n\t\t}\n", result);
            Assert.Contains("\n\tenum Color {\n\t\tRED,\n", result);
            // The namespace's closing brace is at the left margin, and the sample's three empty
            // lines become one.
            Assert.Contains("\n}\n\nstatic int table[] = {1, 2, 3, 4, 5, 6, 7, 8};\n", result);
            // Continuation lines of a macro keep their own text and spaces.
            Assert.Contains("#define LONG_MACRO(x) \\\n    do { x++; } \\\n", result);
            // The 150-character definition breaks after a comma so that it fits in 80 columns, and
            // the rest is indented by one tab.
            Assert.Contains("\nint veryLongFunctionName(int firstParameter, int secondParameter,\n\tint thirdParameter", result);
        }

        // Checks the result and that formatting it again changes nothing
        static void check(string options, string source, string expected)
        {
            // The first assert checks the result itself; the second feeds the expected text back
            // in under the same options and requires it to come out unchanged.
            Assert.Equal(expected, Run.format("cpp", source, options));
            Assert.Equal(expected, Run.format("cpp", expected, options));
        }

        // Indentation: levels, tabs, braces, labels, directives (#else branches alike), comments, templates
        [Theory]
        [InlineData("", "namespace n{class A:B{public:int x;void f(){switch(x){case 1:break;}l:x++;}};}", "namespace n {\n\tclass A : B {\n\tpublic:\n\t\tint x;\n\n\t\tvoid f() {\n\t\t\tswitch (x) {\n\t\t\tcase 1:\n\t\t\t\tbreak;\n\t\t\t}\n\t\tl:\n\t\t\tx++;\n\t\t}\n\t};\n}\n")]
        [InlineData("indentSize=2;useTabs=False;IndentNamespaceContents=False;DecreaseVisibilityLabels=None;DecreaseCaseLabelsIndent=ToLeftMargin;DecreaseLabelsIndent=None", "namespace n{class A:B{public:int x;void f(){switch(x){case 1:break;}l:x++;}};}", "namespace n {\nclass A : B {\n  public:\n  int x;\n\n  void f() {\n    switch (x) {\ncase 1:\n      break;\n    }\n    l:\n    x++;\n  }\n};\n}\n")]
        [InlineData("tabSize=8", "void f(){if(a){if(b){c();}}}", "void f() {\n    if (a) {\n\tif (b) {\n\t    c();\n\t}\n    }\n}\n")]
        [InlineData("IndentBraces=True;NewLineBeforeOpeningBrace=Yes", "void f(){if(a){b();}}", "void f()\n{\n\tif (a)\n\t\t{\n\t\t\tb();\n\t\t}\n}\n")]
        [InlineData("IndentBracesContents=False", "void f(){if(a){b();}}", "void f() {\nif (a) {\nb();\n}\n}\n")]
        [InlineData("IndentCompilerDirectives=True;IndentComments=WithAdditionalIndent", "void f(){\n#ifdef A\n// c\nx();\n#endif\n}", "void f() {\n\t#ifdef A\n\t\t// c\n\tx();\n\t#endif\n}\n")]
        [InlineData("IndentComments=No", "void f(){\n      // c\nx();\n}", "void f() {\n\t  // c\n\tx();\n}\n")]
        [InlineData("AdditionalIndentTemplate=True", "template<class T>\nclass X{T t;};", "template<class T>\n\tclass X {\n\t\tT t;\n\t};\n")]
        [InlineData("", "void f(){\n#ifdef X\nif(a){\n#else\nif(b){\n#endif\nfoo();}}", "void f() {\n#ifdef X\n\tif (a) {\n#else\n\tif (b) {\n#endif\n\t\tfoo();\n\t}\n}\n")]
        [InlineData("", "inline namespace v{int x;}", "inline namespace v {\n\tint x;\n}\n")]
        public void indentation(string options, string source, string expected)
        {
            // Default row: "public:" is at the class's level, "case 1:" at the switch's, and the
            // label "l:" one level less than the body it starts. With indentSize=2 and no tabs,
            // namespace contents stay at the margin and "case 1:" moves to column 0. With
            // tabSize=8, a level is 4 columns: level 1 is four spaces, level 2 one tab, level 3 a
            // tab plus four spaces. In the #ifdef row, both "if" branches sit at level 1, and the
            // single closing brace closes one level.
            check(options, source, expected);
        }

        // Spaces around operators, brackets, braces, templates, labels, comments; conflicts
        [Theory]
        [InlineData("", "int f(int*a,int b){x=a[b]+-b*c;if(x)g(x);y=x?1:2;p->q++;z=!b<<2;v=std::vector<int>{1};}", "int f(int*a, int b) {\n\tx = a[b] + -b * c;\n\tif (x)\n\t\tg(x);\n\ty = x ? 1 : 2;\n\tp->q++;\n\tz = !b << 2;\n\tv = std::vector<int> {1};\n}\n")]
        [InlineData("AssignOrEqualSpaces=None;BinaryMathOperatorsSpaces=BeforeOnly;UnaryPrefixOperatorsSpaces=BeforeAndAfter;UnaryPostfixOperatorsSpaces=BeforeOnly;PointerInDeclarationSpaces=AfterOnly;ColonSpaces=AfterOnly;CommaSpaces=BeforeAndAfter;SemicolonSpaces=BeforeAndAfter;BracketSpaces=True;SquareBracketSpaces=True;SpaceAfterControlKeyword=No;SpaceAfterFunction=Yes", "int f(int*a,int b){x=a[b]+-b*c;if(x)g(x);y=x?1:2;p->q++;z=!b<<2;v=std::vector<int>{1};}", "int f ( int* a , int b ) {\n\tx=a[ b ] + - b *c ;\n\tif( x )\n\t\tg ( x ) ;\n\ty=x? 1: 2 ;\n\tp->q ++ ;\n\tz= ! b <<2 ;\n\tv=std::vector<int> {1} ;\n}\n")]
        [InlineData("TemplateBracketSpaces=InnerAndOuter;LabelColonSpaces=BeforeAndAfter;LeftBraceSpaces=BeforeAndAfter;RightBraceSpaces=BeforeAndAfter;NewLineAfterLabelInCaseContents=No", "void f(){v=std::vector<int>{1,2};switch(x){case 1:y();}}", "void f() {\n\tv = std::vector < int > { 1, 2 } ;\n\tswitch (x) {\n\tcase 1 : y();\n\t}\n}\n")]
        [InlineData("", "int a;//x\nint b=f(a,/*y*/b);", "int a; // x\nint b = f(a, /* y */ b);\n")]
        [InlineData("CommentStartInlineSpaces=None;CppStyleCommentSpaces=None", "int a; //  x\nint b=f(a, /* y */ b);", "int a; //x\nint b = f(a, /*y*/b);\n")]
        [InlineData("ResolveSpaceConflictAs=NoSpace", "x=-a;f(a,-b);", "x =-a;\nf(a,-b);\n")]
        [InlineData("ResolveSpaceConflictAs=AsIs;BinaryMathOperatorsSpaces=AsIs", "x= -a;y=-b;z=a +b*c;", "x = -a;\ny =-b;\nz = a +b*c;\n")]
        [InlineData("", "bool operator<(int v)const;", "bool operator<(int v) const;\n")]
        [InlineData("", "void f(){for(T *p:v)h(p);}", "void f() {\n\tfor (T *p : v)\n\t\th(p);\n}\n")]
        [InlineData("", "void f(){auto [a,b]=p;T x{1};F<void(int)> g;delete[] q;x=(uint32_t)v+new (b) T;y=c.operator bool();}", "void f() {\n\tauto [a, b] = p;\n\tT x{1};\n\tF<void(int)> g;\n\tdelete[] q;\n\tx = (uint32_t)v + new (b) T;\n\ty = c.operator bool();\n}\n")]
        public void spaces(string options, string source, string expected)
        {
            // Default row: binary operators and ?: get spaces, while unary minus, "->", "++" and
            // the declaration "int*a" stay tight. In the NoSpace row, "x=-a" becomes "x =-a": the
            // space after "=" clashes with no space before the unary minus, and the clash is
            // settled as no space. With AsIs, "x= -a" keeps its space and "y=-b" still gains only
            // the one before "=". The last rows keep tokens such as "operator<", "delete[]" and "T
            // x{1}" intact.
            check(options, source, expected);
        }

        // Line breaks: braces, else/catch, labels, semicolons, EOL, trimming, lists, short functions
        [Theory]
        [InlineData("", "void f(){if(a){b();}else if(c){d();}else{e();}try{g();}catch(E e){h();}switch(x){case 1:y();break;}lbl:z();}", "void f() {\n\tif (a) {\n\t\tb();\n\t}\n\telse if (c) {\n\t\td();\n\t}\n\telse {\n\t\te();\n\t}\n\ttry {\n\t\tg();\n\t}\n\tcatch (E e) {\n\t\th();\n\t}\n\tswitch (x) {\n\tcase 1:\n\t\ty();\n\t\tbreak;\n\t}\nlbl:\n\tz();\n}\n")]
        [InlineData("NewLineBeforeOpeningBrace=Yes;NewLineBetweenElseAndIf=Yes;NewLineAfterBraceBeforeElse=No;NewLineAfterBraceBeforeCatch=No;NewLineAfterLabel=No;NewLineAfterLabelInCaseContents=No", "void f(){if(a){b();}else if(c){d();}else{e();}try{g();}catch(E e){h();}switch(x){case 1:y();break;}lbl:z();}", "void f()\n{\n\tif (a)\n\t{\n\t\tb();\n\t} else\n\tif (c)\n\t{\n\t\td();\n\t} else\n\t{\n\t\te();\n\t}\n\ttry\n\t{\n\t\tg();\n\t} catch (E e)\n\t{\n\t\th();\n\t}\n\tswitch (x)\n\t{\n\tcase 1: y();\n\t\tbreak;\n\t}\nlbl: z();\n}\n")]
        [InlineData("NewLineAfterOpeningBrace=No;NewLineBeforeClosingBrace=No;NewLineAfterSemicolon=False", "void f(){a();b();\nc();}", "void f() {a(); b();\n\tc(); }\n")]
        [InlineData("NewLineAfterSemicolon=False", "void f(){if(x)b();c();switch(x){case 1:a();break;case 2:b();}}class C{int a;public:int b;};", "void f() {\n\tif (x)\n\t\tb();\n\tc(); switch (x) {\n\tcase 1:\n\t\ta(); break;\n\tcase 2:\n\t\tb();\n\t}\n}\n\nclass C {\n\tint a;\n\npublic:\n\tint b;\n};\n")]
        [InlineData("NewLineBeforeOpeningBrace=AsIs;NewLineAfterBraceBeforeElse=AsIs;NewLineBetweenElseAndIf=AsIs;NewLineAfterOpeningBrace=AsIs;NewLineBeforeClosingBrace=AsIs", "void f()\n{if(a){b();} else\nif(c) {c();}}", "void f()\n{if (a) {b(); } else\n\tif (c) {c(); }}\n")]
        [InlineData("LineBreak=Windows;TrimSource=False", "int a;  \n/* x  \n y */\n\n", "int a;  \r\n/* x  \r\n y */\r\n\r\n")]
        [InlineData("KeepUserLinebreaks=True", "int x = a +\n b;\nvoid f(int a,\nint b);", "int x = a +\n\tb;\nvoid f(int a,\n\tint b);\n")]
        [InlineData("NewLineParamTypesInFunction=Yes;NewLineParamValuesInFunction=Yes", "void f(int a,int b){g(a,b);}", "void f(int a,\n\tint b) {\n\tg(a,\n\t\tb);\n}\n")]
        [InlineData("NewLineInClassInheritances=Yes;NewLineInConstructorInitializers=Yes", "class A:public B,C{A():b(1),c(2){}};", "class A\n\t: public B,\n\tC {\n\tA()\n\t\t: b(1),\n\t\tc(2) {}\n};\n")]
        [InlineData("NewLineInClassInheritances=AsIs;NewLineParamValuesInFunction=AsIs;NewLineParamTypesInFunction=AsIs;NewLineInConstructorInitializers=AsIs", "class A: public B,\nC{A():b(1),\nc(2){}};\nint x=g(a,\nb);int f(int a,\nint b);", "class A : public B,\n\tC {\n\tA() : b(1),\n\t\tc(2) {}\n};\n\nint x = g(a,\n\tb);\nint f(int a,\n\tint b);\n")]
        [InlineData("NewLinesInShortFunction=OneLine", "int f(){return 1;}\nint g(){\nreturn 2;}", "int f() { return 1; }\n\nint g() { return 2; }\n")]
        [InlineData("NewLinesInShortFunction=AsIs", "int f(){return 1;}\nint g(){\nreturn 2;}", "int f() { return 1; }\n\nint g() {\n\treturn 2;\n}\n")]
        [InlineData("FormatArrayInitialization=Yes", "int a[]={1,2,{3}};", "int a[] = {\n\t1,\n\t2,\n\t{3}\n};\n")]
        [InlineData("FormatArrayInitialization=AsIs", "int a[]={1,\n2,3};", "int a[] = {1,\n\t2, 3};\n")]
        [InlineData("", "void f(){\n/* a */ g();}", "void f() {\n\t/* a */ g();\n}\n")]
        [InlineData("NewLineAfterLabelInCaseContents=No", "void f(){switch(x){case 2:{b();}}}", "void f() {\n\tswitch (x) {\n\tcase 2: {\n\t\tb();\n\t}\n\t}\n}\n")]
        public void lineBreaks(string options, string source, string expected)
        {
            // Default row: else and catch start new lines after "}", a case's statements go to the
            // next line, and "lbl:" goes to column 0. With LineBreak=Windows, every line ends in
            // "\r\n", and TrimSource=False keeps the trailing blanks after "int a;". With
            // NewLinesInShortFunction=OneLine, g's body is joined to "{ return 2; }", while AsIs
            // keeps its break. FormatArrayInitialization=Yes puts each element on its own line but
            // keeps the nested "{3}" whole.
            check(options, source, expected);
        }

        // Empty lines: maximum, separators in classes and between definitions
        [Theory]
        [InlineData("", "class A{int x;void f();class B{};typedef int T;void g(){}void h(){}int y;public:int z;};\n\n\n\nint v;\nvoid k(){}", "class A {\n\tint x;\n\n\tvoid f();\n\n\tclass B {};\n\n\ttypedef int T;\n\n\tvoid g() {}\n\tvoid h() {}\n\n\tint y;\n\npublic:\n\tint z;\n};\n\nint v;\n\nvoid k() {}\n")]
        [InlineData("MaxNumOfEmptyLines=3;NumOfEmptyLinesAsSeparatorInClassDefinition=2;NumOfEmptyLinesBeforeVisibility=0;NumOfEmptyLinesAsSeparatorBetweenDefinitions=0", "class A{int x;void f();class B{};typedef int T;void g(){}void h(){}int y;public:int z;};\n\n\n\nint v;\nvoid k(){}", "class A {\n\tint x;\n\n\n\tvoid f();\n\n\n\tclass B {};\n\n\n\ttypedef int T;\n\n\n\tvoid g() {}\n\tvoid h() {}\n\n\n\tint y;\npublic:\n\tint z;\n};\n\n\n\nint v;\nvoid k() {}\n")]
        [InlineData("SeparateDifMethodAndOther=False;SeparateDifAttributeAndOther=False;SeparateDifInnerClassAndOther=False;SeparatorBeforeVisibility=False", "class A{int x;void f();class B{};typedef int T;void g(){}void h(){}int y;public:int z;};\n\n\n\nint v;\nvoid k(){}", "class A {\n\tint x;\n\tvoid f();\n\tclass B {};\n\ttypedef int T;\n\n\tvoid g() {}\n\tvoid h() {}\n\n\tint y;\npublic:\n\tint z;\n};\n\nint v;\n\nvoid k() {}\n")]
        [InlineData("SeparateDifMethodsAndOther=False", "class A{int x;void f();class B{};typedef int T;void g(){}void h(){}int y;public:int z;};\n\n\n\nint v;\nvoid k(){}", "class A {\n\tint x;\n\n\tvoid f();\n\n\tclass B {};\n\n\ttypedef int T;\n\tvoid g() {}\n\tvoid h() {}\n\tint y;\n\npublic:\n\tint z;\n};\n\nint v;\n\nvoid k() {}\n")]
        [InlineData("", "struct node{int key;struct node*next;T<f(int)> cb;};", "struct node {\n\tint key;\n\tstruct node*next;\n\tT<f(int)> cb;\n};\n")]
        [InlineData("", "class C{\n#ifdef F\nint a;\n#endif\nvoid f();};", "class C {\n#ifdef F\n\tint a;\n#endif\n\n\tvoid f();\n};\n")]
        public void emptyLines(string options, string source, string expected)
        {
            // Default row: one empty line between members of different kinds (field, method, inner
            // class, typedef) and before "public:", none between the adjacent definitions g and h,
            // and the four empty lines after the class become one. In the second row,
            // MaxNumOfEmptyLines=3 keeps three there, each separator in the class becomes two
            // lines, and the visibility label gets none.
            check(options, source, expected);
        }

        // Alignment of assignments, initializations, names, typedefs, parameters, comments
        [Theory]
        [InlineData("AlignAssignments=True;AlignEndOfLineComments=True", "void f(){a=1; // x\nbcd=2; // y\nint z;\nef=3;}", "void f() {\n\ta   = 1; // x\n\tbcd = 2; // y\n\tint z;\n\tef = 3;\n}\n")]
        [InlineData("AlignAssignments=True;AlignMaxUnalignedLines=1", "void f(){a=1; // x\nbcd=2; // y\nint z;\nef=3;}", "void f() {\n\ta   = 1; // x\n\tbcd = 2; // y\n\tint z;\n\tef  = 3;\n}\n")]
        [InlineData("AlignInitializations=True;AlignInitializationNames=True;AlignTypeDefs=True", "int a=1;\nunsigned long bb=2;\ntypedef int T;\ntypedef unsigned U;", "int           a  = 1;\nunsigned long bb = 2;\ntypedef int      T;\ntypedef unsigned U;\n")]
        [InlineData("AlignAttributes=True;AlignParameterNames=True;NewLineParamTypesInFunction=Yes", "struct S{int a;const char*name;void f(long x,int yy);};", "struct S {\n\tint       a;\n\tconst char*name;\n\n\tvoid f(long x,\n\t\tint     yy);\n};\n")]
        [InlineData("AlignAssignments=True;AlignMaxColumn=10", "void f(){a=1;bcdefghijkl=2;cc=3;}", "void f() {\n\ta  = 1;\n\tbcdefghijkl = 2;\n\tcc = 3;\n}\n")]
        public void alignment(string options, string source, string expected)
        {
            // "a" is padded to the width of "bcd", giving "a   = 1". "int z;" ends the run, so "ef
            // = 3" is not aligned. With AlignMaxUnalignedLines=1, that one line may sit inside the
            // run, and "ef" is padded to "ef  =". With AlignMaxColumn=10, the 11-character
            // "bcdefghijkl" is left out, so "a" and "cc" align on their own at width 2.
            check(options, source, expected);
        }

        // Wrapping at the right margin, ForceBraces, duplicate labels, macros
        [Theory]
        [InlineData("", "void f(){result = computeSomething(firstArgument, secondArgument) + computeOther(thirdArgument, fourth);}", "void f() {\n\tresult =\n\t\tcomputeSomething(firstArgument, secondArgument) +\n\t\tcomputeOther(thirdArgument, fourth);\n}\n")]
        [InlineData("RightMargin=40;ContinuationIndent=8", "void f(){result = computeSomething(firstArgument, secondArgument) + computeOther(thirdArgument, fourth);}", "void f() {\n\tresult =\n\t\t\tcomputeSomething(\n\t\t\tfirstArgument,\n\t\t\tsecondArgument) +\n\t\t\tcomputeOther(thirdArgument,\n\t\t\tfourth);\n}\n")]
        [InlineData("RightMargin=40;IndentBrackets=True", "void f(){result = computeSomething(firstArgument, secondArgument) + computeOther(thirdArgument, fourth);}", "void f() {\n\tresult =\n\t\tcomputeSomething(firstArgument,\n\t\t\tsecondArgument) +\n\t\tcomputeOther(thirdArgument,\n\t\t\tfourth);\n}\n")]
        [InlineData("RightMargin=40;DoNotIndentAfterPos=6", "void f(){result = computeSomething(firstArgument, secondArgument) + computeOther(thirdArgument, fourth);}", "void f() {\n\tresult =\n\t  computeSomething(firstArgument,\n\t  secondArgument) +\n\t  computeOther(thirdArgument,\n\t  fourth);\n}\n")]
        [InlineData("ForceBraces=Yes", "void f(){if(a)b();else c();for(;;)d();while(x)e();do g();while(y);}", "void f() {\n\tif (a) {\n\t\tb();\n\t}\n\telse {\n\t\tc();\n\t}\n\tfor (;;) {\n\t\td();\n\t}\n\twhile (x) {\n\t\te();\n\t}\n\tdo {\n\t\tg();\n\t} while (y);\n}\n")]
        [InlineData("", "class A{public:int a;public:int b;protected:protected:int c;};", "class A {\npublic:\n\tint a;\n\npublic:\n\tint b;\n\nprotected:\n\tint c;\n};\n")]
        [InlineData("", "class A{DECLARE_DYNAMIC(A)\nint x;BEGIN_INTERFACE\nvirtual void f()=0;\nEND_INTERFACE\n};extern \"C\"{int g();}", "class A {\n\tDECLARE_DYNAMIC(A)\n\n\tint x;\n\n\tBEGIN_INTERFACE\n\t\tvirtual void f() = 0;\n\tEND_INTERFACE\n};\n\nextern \"C\" {\n\tint g();\n}\n")]
        [InlineData("", "class A{MEMBER(a)\npublic:int c;};", "class A {\n\tMEMBER(a)\n\npublic:\n\tint c;\n};\n")]
        public void wrappingBracesAndLabels(string options, string source, string expected)
        {
            // At the default margin, the statement breaks after "=" and after "+", and its
            // continuation lines are one tab deeper. ContinuationIndent=8 makes that two tabs,
            // which means a tab is four columns here. With DoNotIndentAfterPos=6, continuations
            // start at "\t  ", column 6. "protected:protected:" becomes one label, while two
            // "public:" labels with a member between them are both kept. Macro calls stand on
            // their own lines, and BEGIN_INTERFACE and END_INTERFACE indent what lies between
            // them.
            check(options, source, expected);
        }

        // Literals, comments and directives keep their text; every operator stays one token
        [Theory]
        [InlineData("", "char*s=\"a  b\\\"c\",c='\\'',*r=R\"x(a  )\" b)x\";\nlong n=0x1Fu+017+1.5e-3f+.5L+1'000;\n#define M(a) \\\n  (a  +  1)\nx<<=a->*b;y=a<=>b?c:d;f(a...);\n", "char*s = \"a  b\\\"c\", c = '\\'', *r = R\"x(a  )\" b)x\";\nlong n = 0x1Fu + 017 + 1.5e-3f + .5L + 1'000;\n#define M(a) \\\n  (a  +  1)\nx <<= a->*b;\ny = a <=> b ? c : d;\nf(a...);\n")]
        [InlineData("", "/* c */ #define X 1\nint y;", "/* c */ #define X 1\nint y;\n")]
        [InlineData("", "#error don't\nint   a;", "#error don't\nint a;\n")]
        public void tokensKeepTheirText(string options, string source, string expected)
        {
            // Spaces inside strings, raw strings (even one holding ')"'), macro continuations and
            // "#error" lines are kept. The apostrophe in "don't" does not start a character
            // literal, so "int   a" is still normalized. Number suffixes and "1'000" stay one
            // token each, as do "<<=", "->*", "<=>" and "...".
            check(options, source, expected);
        }
    }
}
