/*
 * Connects the Delphi engine to the common formatter base: option calls go to the Options
 * settings, formatting and range widening go to DelphiEngine, and RecallIndentsInModifications
 * supplies recallIndents.
 */
using System.Collections.Generic;

namespace Branetec.Modeling.Formatter.Delphi
{
    public class DelphiFormatter : FormatterBase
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
            return "delphi";
        }

        protected override bool recallIndents
        {
            get { return Options.RecallIndentsInModifications; }
        }

        protected override string formatText(string source, int level, List<int[]> marks)
        {
            return DelphiEngine.formatSource(source, level, marks);
        }

        protected override void extendRange(string source, ref int start, ref int finish)
        {
            DelphiEngine.extendRange(source, ref start, ref finish);
        }
    }
}
