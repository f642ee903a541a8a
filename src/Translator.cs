/*
 * Loads a Translations element from an XML file under the application's startup folder and serves
 * its child elements' text by name, either returned as a string or written into a control's or
 * menu item's Text. The constructor does the loading once, and every later lookup reads the shared
 * xTranslations node. When that node is null, lookups return an empty string or leave the caption
 * as it was.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

namespace Desktop.JALRITIXScreensaver
{
    public class Translator
    {
        /// <summary>
        /// Set from the current culture's name, for example "en-US"; the lookups below do not read
        /// it.
        /// </summary>
        public string currentLanguage;
        XmlDocument xScreensaver; // initial to null
        XmlNode xTranslations = null;
        Form parentForm;

        public Translator(Form aForm)
        {
            currentLanguage = CultureInfo.CurrentCulture.Name;
            parentForm = aForm;
            // we store our data in a custom xml file
            try
            {
                string xmlPath = Path.Combine(Application.StartupPath, "JALRITIX/ScreensaverData/Screensaver.xml");
                if (File.Exists(xmlPath))
                {
                    xScreensaver = new XmlDocument();
                    // A null resolver keeps the loader from fetching external resources, such as a
                    // DTD that the file refers to.
                    xScreensaver.XmlResolver = null;
                    xScreensaver.Load(xmlPath);
                    // If the root element is not Screensaver, the first SelectSingleNode gives
                    // null and the chained call throws, so the catch below shows the message and
                    // xTranslations stays null.
                    xTranslations = xScreensaver.SelectSingleNode("Screensaver").SelectSingleNode("Translations");
                }
                else
                {
                    MessageBox.Show(parentForm, "Can not found resources, plesae update now!", "JALRITIX Screensaver - Warning");
                    xTranslations = null;
                }
            }
            catch (Exception e)
            {
                // Any load or parse failure lands here, and all later lookups then fall back to
                // empty or unchanged text.
                MessageBox.Show(parentForm, e.Message, "JALRITIX Screensaver - Error");
            }
        }

        public string Translate(string controlId)
        {
            if (xTranslations != null)
            {
                // controlId is evaluated as an XPath relative to Translations, so a plain name
                // matches the first child element with that name.
                if (xTranslations.SelectSingleNode(controlId) != null)
                {
                    return xTranslations.SelectSingleNode(controlId).InnerText;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Translate form control's caption.
        /// </summary>
        /// <param name="ctrl">Control object</param>
        public void TranslateControlCaption(Control ctrl)
        {
            // A control named "btnOk" is looked up as the element ctrl_btnOk; with no match its
            // Text stays unchanged.
            string ControlId = "ctrl_" + ctrl.Name;

            if (xTranslations != null)
            {
                if (xTranslations.SelectSingleNode(ControlId) != null)
                {
                    ctrl.Text = xTranslations.SelectSingleNode(ControlId).InnerText;
                }
            }
        }

        /// <summary>
        /// Translate Menu item's caption.
        /// </summary>
        /// <param name="ctrl">Menu item object</param>
        /// <param name="controlId">The ID for id mapping</param>
        public void TranslateMenuCaption(MenuItem ctrl, string controlId)
        {
            // Unlike controls, menu items take their key as given by the caller, with no prefix
            // added.
            if (xTranslations != null)
            {
                if (xTranslations.SelectSingleNode(controlId) != null)
                {
                    ctrl.Text = xTranslations.SelectSingleNode(controlId).InnerText;
                }
            }
        }

        static string getCountryString()
        {
            return "";
        }
    }
}
