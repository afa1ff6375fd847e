using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GarneTo;

// A caller's part: its own export dialog, localized and its messages and scales read through RcManager.
static class Program
{
    static void Main()
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        RcManager oRcManager = new RcManager("Japan");

        // The dialog as designed: caption "Map Export", named controls, the label nested in a panel.
        Form oForm = new Form { Text = RcManager.MSG_TITLE };
        Panel oPanel = new Panel { Name = "pnlScale" };
        oPanel.Controls.Add(new Label { Name = "lblScale", Text = "Scale" });
        oForm.Controls.AddRange(new Control[] { oPanel, new Button { Name = "btnExport", Text = "Export" }, new Button { Name = "btnCancel", Text = "Cancel" } });

        oRcManager.LoadFormRc(oForm);
        Console.WriteLine("Caption: " + oForm.Text);
        foreach (string sName in new[] { "btnExport", "btnCancel", "lblScale" })
            Console.WriteLine(sName + ": " + oForm.Controls.Find(sName, true)[0].Text);

        foreach (string sMsgID in new[] { "SelectScale", "ExportDone", "ExportFailed", "Unknown" })
            Console.WriteLine("Message " + sMsgID + ": \"" + oRcManager.GetMessage(sMsgID) + "\"");

        using (StreamReader oReader = new StreamReader(oRcManager.LoadScaleStream()))
            Console.WriteLine(oReader.ReadToEnd());
    }
}
