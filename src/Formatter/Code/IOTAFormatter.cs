/*
 * Declares the COM-visible formatting contracts. IFormatterService hands out an IFormatter by
 * default, by language or by file name. IFormatter formats source text and carries options, level
 * and bookmark calls.
 */
using System;
using System.Runtime.InteropServices;


namespace Elrevia.Together.InternalAPI.IDEInterop {
	[ComVisible(true), Guid("A35F4576-246E-47fd-B317-B41DFE32AA33")]
	public interface IFormatter {
        void setModified(int start, int finish);
		string formatSource(string source);
		/// <summary>
		/// Overloads reach COM under decorated names such as formatSource_2, so COM callers use
		/// that name for this form.
		/// </summary>
		string formatSource(string source, bool extendBlock);
		void init();
		void setOptions(string newOptions);
		string getOptions();
		void setLevel(int level);
        string getFormatterName();
        void saveBookMarks(bool extendBlock);
        void restoreBookMarks(bool extendBlock);
	}

    [ComVisible(true), Guid("A35F4576-246E-47fd-B317-B41DFE32AA32")]
    public interface IFormatterService
    {
        IFormatter getFormatter();
        IFormatter getFormatter(string language);
        IFormatter getFormatterByFilename(string filename);
        bool isFileExtensionSupported(string filename);
    }
}
