/*
 * Tests RcManager against an export dialog built with a caption, two buttons and a label nested in
 * a panel. With the "Japan" setting, a form captioned "Map Export" is expected to get Japanese
 * texts, while one captioned "Print" keeps its own. Messages should come back as text or as an
 * empty string, and the scale list as a readable XML stream or null.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GarneTo;
using Xunit;

public class RcManagerTests
{
    // The export dialog as the program designs it: its caption, two buttons and a label nested in a panel.
    private static Form MakeExportForm(string sCaption)
    {
        Form oForm = new Form { Text = sCaption };
        Panel oPanel = new Panel { Name = "pnlScale" };
        oPanel.Controls.Add(new Label { Name = "lblScale", Text = "Scale" });
        oForm.Controls.Add(oPanel);
        oForm.Controls.Add(new Button { Name = "btnExport", Text = "Export" });
        oForm.Controls.Add(new Button { Name = "btnCancel", Text = "Cancel" });
        return oForm;
    }

    /// <summary>
    /// Find with true also searches child containers, so lblScale is found inside pnlScale; [0]
    /// requires each name to exist.
    /// </summary>
    private static string[] Texts(Form oForm)
    {
        return new[] { "btnExport", "btnCancel", "lblScale" }.Select(s => oForm.Controls.Find(s, true)[0].Text).ToArray();
    }

    [Fact]
    public void LoadFormRc_LocalizesOnlyAFormWithAnEntry()
    {
        using (Form oForm = MakeExportForm("Map Export"))
        using (Form oOther = MakeExportForm("Print"))
        {
            // FormResource.xml holds comments before the form entry and among its control entries.
            new RcManager("Japan").LoadFormRc(oForm);
            // A fresh instance for the second form checks that the outcome depends on the form's
            // caption alone.
            new RcManager("Japan").LoadFormRc(oOther);

            Assert.Equal("地図のエクスポート", oForm.Text);
            Assert.Equal(new[] { "エクスポート", "キャンセル", "縮尺" }, Texts(oForm));
            Assert.Equal("Print", oOther.Text);
            Assert.Equal(new[] { "Export", "Cancel", "Scale" }, Texts(oOther));
        }
    }

    [Fact]
    public void GetMessage_ReturnsShippedTextElseEmpty()
    {
        // MsgResource.xml holds a comment before its entries.
        Assert.Equal("地図のエクスポートが完了しました。", new RcManager("Japan").GetMessage("ExportDone"));
        Assert.Equal("", new RcManager("Japan").GetMessage("NoSuchMessage"));
        // "English" is expected to give an empty string even for an ID that "Japan" resolves.
        Assert.Equal("", new RcManager("English").GetMessage("ExportDone"));
    }

    [Fact]
    public void LoadScaleStream_ReturnsShippedScalesElseNull()
    {
        XmlDocument oScales = new XmlDocument();
        using (Stream oStream = new RcManager("Japan").LoadScaleStream())
            oScales.Load(oStream);

        // The scale texts are compared in document order, so reordering the elements fails the
        // test.
        Assert.Equal(new[] { "1/500", "1/1000", "1/2500", "1/5000" },
            oScales.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.Attributes["text"].Value));
        Assert.Null(new RcManager("English").LoadScaleStream());
    }
}
