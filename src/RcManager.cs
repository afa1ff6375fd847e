/*
 * Reads localized text from XML files embedded in the assembly, picking the file by the language
 * name given to the constructor. LoadRcStream turns a language-specific resource path into a
 * manifest stream. GetMessage searches the message file for an element whose id matches and
 * returns its text. LoadFormRc finds the form element whose name equals the form's current
 * caption, replaces that caption, and then sets the Text of each named descendant control. Each
 * call reopens and reparses its file, and parse errors are shown in an error dialog titled
 * MSG_TITLE instead of being thrown.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Resources;
using System.Reflection;

namespace GarneTo
{
    public class RcManager
    {
        #region "Constants"
        /// <summary>
        /// The {0} placeholder takes the language name, so "Japan" gives
        /// "Languages.Japan.FormResource.xml".
        /// </summary>
        private const string FORM_RC_PATH = "Languages.{0}.FormResource.xml";
        private const string MSG_RC_PATH = "Languages.{0}.MsgResource.xml";
        private const string SCALE_RC_PATH = "Languages.{0}.Scale.xml";

        private const string XML_ATTR_NAME = "name";
        private const string XML_ATTR_TEXT = "text";
        private const string XML_ATTR_ID = "id";

        public const string MSG_TITLE = "Map Export";
        #endregion

        #region "Attributes"
        /// <summary>
        /// The constructor always overwrites this default with its argument.
        /// </summary>
        private string m_sLanguage = "Japan";
        #endregion

        #region "Constructors and Destructors"
        public RcManager(string sLanguage)
        {
            this.m_sLanguage = sLanguage;
        }
        #endregion

        #region "Private methods"

        /// <summary>
        /// Returns null instead of throwing, either when no resource has the built name or when any
        /// step fails. Callers must check for null, and the caller owns and disposes any stream
        /// returned.
        /// </summary>
        public Stream LoadRcStream(string sResourceName)
        {
            Stream oRcStream = null;

            try
            {
                string sBaseName = this.GetType().FullName;
                Assembly oAssembly = Assembly.GetAssembly(GetType());
                // Manifest names take the class's namespace: this type's full name with its own
                // name swapped out, so "GarneTo.RcManager" becomes
                // "GarneTo.Languages.Japan.MsgResource.xml" for language "Japan".
                sBaseName = sBaseName.Replace(this.GetType().Name, sResourceName);
                oRcStream = oAssembly.GetManifestResourceStream(sBaseName);
            }
            catch
            {
                oRcStream = null;
            }

            return oRcStream;
        }
        #endregion

        #region "Public methods"

        /// <summary>
        /// Hands back the stream unparsed, so the caller must check it for null and dispose it.
        /// </summary>
        public Stream LoadScaleStream()
        {
            string sScaleRcPath = string.Format(SCALE_RC_PATH, this.m_sLanguage);
            return LoadRcStream(sScaleRcPath);
        }

        /// <summary>
        /// Returns an empty string when the file is missing, when no element has the id, or when
        /// the first matching element has no text attribute.
        /// </summary>
        public string GetMessage(string sMsgID)
        {
            string sMsg = "";

            string sMsgRcPath = string.Format(MSG_RC_PATH, this.m_sLanguage);

            Stream oMsgRcStream = LoadRcStream(sMsgRcPath);
            if (oMsgRcStream != null)
            {
                try
                {
                    XmlDocument oXmlDocument = new XmlDocument();
                    // A null resolver keeps the parser from loading external DTDs or entities
                    // while it reads the file.
                    oXmlDocument.XmlResolver = null;
                    // The stream is disposed once loading ends, whether Load succeeds or throws.
                    using (oMsgRcStream)
                        oXmlDocument.Load(oMsgRcStream);
                    XmlNode oMsgRcNode = oXmlDocument.DocumentElement;

                    if (oMsgRcNode != null)
                    {
                        for (int i = 0; i < oMsgRcNode.ChildNodes.Count; i++)
                        {
                            if ((oMsgRcNode.ChildNodes[i].Attributes != null)
                                && (oMsgRcNode.ChildNodes[i].Attributes[XML_ATTR_ID] != null)
                                && (oMsgRcNode.ChildNodes[i].Attributes[XML_ATTR_ID].Value == sMsgID))
                            {
                                // The search stops at the first element whose id matches even when
                                // it has no text, so a later duplicate id is never read.
                                if (oMsgRcNode.ChildNodes[i].Attributes[XML_ATTR_TEXT] == null)
                                    break;
                                sMsg = oMsgRcNode.ChildNodes[i].Attributes[XML_ATTR_TEXT].Value;
                                break;
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return sMsg;
        }

        /// <summary>
        /// Matching uses the form's current Text, so it only works while that is still the
        /// untranslated caption. For example, with name="Main" text="Top", the caption "Main"
        /// becomes "Top", and a second call then looks for "Top" and changes nothing.
        /// </summary>
        public void LoadFormRc(Control theForm)
        {
            try
            {
                string sFormRcPath = string.Format(FORM_RC_PATH, this.m_sLanguage);
                Stream oFormResourceStream = LoadRcStream(sFormRcPath);
                if (oFormResourceStream != null)
                {
                    XmlDocument oXmlDocument = new XmlDocument();
                    oXmlDocument.XmlResolver = null;
                    using (oFormResourceStream)
                        oXmlDocument.Load(oFormResourceStream);
                    XmlNode oFormRcNode = oXmlDocument.DocumentElement;

                    if (oFormRcNode != null)
                    {
                        for (int i = 0; i < oFormRcNode.ChildNodes.Count; i++)
                        {
                            // Comments and other non-elements are skipped; every child element needs a
                            // name attribute, and one without it throws here and aborts the whole form.
                            if ((oFormRcNode.ChildNodes[i].Attributes != null)
                                && (oFormRcNode.ChildNodes[i].Attributes[XML_ATTR_NAME].Value == theForm.Text))
                            {
                                theForm.Text = oFormRcNode.ChildNodes[i].Attributes[XML_ATTR_TEXT].Value;
                                LoadControlRcSub(oFormRcNode.ChildNodes[i], theForm); // Handle the rest
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only direct children of the form element are read. Controls.Find with true still
        /// searches every descendant control, so a flat list can reach nested controls. If several
        /// controls share a name, only the first one found is updated. An element with no name or
        /// text attribute throws out to LoadFormRc's handler, which leaves earlier controls updated
        /// and later ones unchanged.
        /// </summary>
        private void LoadControlRcSub(XmlNode FormNode, Control theControl)
        {
            for (int i = 0; i < FormNode.ChildNodes.Count; i++)
            {
                XmlNode ChildNode = FormNode.ChildNodes[i];
                // Non-element children such as comments have no attributes and are skipped.
                if (ChildNode.Attributes == null)
                    continue;

                Control[] childControl = theControl.Controls.Find(ChildNode.Attributes[XML_ATTR_NAME].Value, true);
                if ((childControl != null) && (childControl.Length > 0))
                {
                    childControl[0].Text = ChildNode.Attributes[XML_ATTR_TEXT].Value;
                }
            }
        }
        #endregion
    }
}
