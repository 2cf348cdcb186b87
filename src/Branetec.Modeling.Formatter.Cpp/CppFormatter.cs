using System;

namespace Branetec.Modeling.Formatter.Cpp
{
    public class CppFormatter : FormatterBase
    {
        public override void init()
        {
            Options.init();
        }

        public override void setOptions(string newOptions)
        {
            Options.setOptions(newOptions);
        }

        public override string getOptions()
        {
            return Options.getOptions();
        }

        public override string getFormatterName()
        {
            return "cpp";
        }

        protected override bool recallIndents
        {
            get { return Options.RecallIndentsInModifications; }
        }

        protected override string formatText(string source, int level)
        {
            return source;
        }

        protected override void extendRange(string source, ref int start, ref int finish)
        {
        }
    }
}
