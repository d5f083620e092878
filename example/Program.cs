using System;
using System.Windows.Forms;
using Brilerex.Utilities.FileParser;

namespace SchemaEditorExample
{
    /// <summary>
    /// Shows the schema editor as a calling program does: SchemaEditorExample.exe folder file
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            using (SchemaEditor editor = new SchemaEditor(args[0], args[1]))
            {
                DialogResult result = editor.ShowDialog();
                Console.WriteLine(result);
                Console.WriteLine(editor.SchemaFilePath);
            }
        }
    }
}
