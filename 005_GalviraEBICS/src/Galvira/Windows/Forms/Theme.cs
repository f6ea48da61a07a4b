/*
 * Builds one shared set of fonts and colors for the Windows Forms UI. The static constructor first
 * picks a default font (Tahoma 8 if installed, otherwise the system dialog font) and hard-coded
 * colors. It then reads an optional Theme.xml placed next to the assembly, so values from the file
 * override the defaults. All settings are public static fields that callers read directly. A
 * single contrast color feeds derived shades through _SetContrastColor, and _UpdateContrastColor
 * copies those shades into the menu, heading, tab strip and status bar colors; the order of XML
 * elements therefore decides which value wins.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Galvira.Windows.Forms
{
	/// <summary>
	/// Defines colors, fonts, and other styling information for the user interface.
	/// </summary>
	/// <remarks>
	/// Call <see cref="Theme.LoadThemeXml(String)"/> to load some or all theme settings
	/// from an XML file.
	/// </remarks>
	internal static class Theme
	{
		static Theme()
		{
			// begin with a safe default before loading XML

			Font dialogFont = SystemFonts.DialogFont;
			// FontFamily.Families lists the installed families, which _TryCreateFont searches to
			// learn whether a face really exists.
			FontFamily[] fontFamilies = FontFamily.Families;

			// Stick with Tahoma as the default font, if available
			Font defFont = null;
			if (defFont == null) defFont = _TryCreateFont(fontFamilies, "Tahoma", 8.0F);
			// Falls back to the system dialog font when no family is named exactly "Tahoma".
			if (defFont == null) defFont = dialogFont;

			DefaultFont = defFont;

			// Kept so the heading sizes below are offsets from the chosen default size.
			float nDefaultFontSize = defFont.Size;

			// These defaults may be overridden by the values from a Theme.xml file
			// that is located next to the assembly.

			_SetContrastColor(Color.FromArgb(19, 112, 171));
			// The contrast color must be set first, because _SetContrastColor derives the dark,
			// light and foreground contrast colors that later assignments use, such as
			// HeadingTextColor.
			DarkGrayColor = Color.FromArgb(68, 68, 68);
			MediumGrayColor = Color.FromArgb(102, 102, 102);
			GrayColor = Color.FromArgb(153, 153, 153);
			BorderGrayColor = Color.FromArgb(216, 216, 216);
			BackGrayColor = Color.FromArgb(236, 236, 236);

			FormFont = defFont;
			FormFillColor = Color.White;
			FormTextColor = DarkGrayColor;

			BodyTextFont = defFont;
			// LabelBoldFont and ControlBoldFont below share this same Font instance rather than
			// getting copies.
			BodyTextBoldFont = new Font(defFont, FontStyle.Bold);
			BodyTextColor = Color.FromArgb(76, 76, 76);

			LabelFont = defFont;
			LabelBoldFont = BodyTextBoldFont;
			LabelColor = Color.Black;

			ControlFont = defFont;
			ControlBoldFont = BodyTextBoldFont;
			ControlForeColor = Color.Black;
			ControlGrayColor = GrayColor;

			ButtonFont = defFont;
			ButtonBackColor = SystemColors.Control;
			ButtonForeColor = SystemColors.ControlText;
			ButtonBorderColor = SystemColors.ControlDark;

			// With the Tahoma fallback of 8 points, the heading is 12-point bold and the
			// sub-heading below is 10-point bold.
			HeadingTextFont = new Font(defFont.FontFamily, nDefaultFontSize + 4, FontStyle.Bold);
			HeadingTextColor = DarkContrastColor;

			SubHeadingTextFont = new Font(defFont.FontFamily, nDefaultFontSize + 2, FontStyle.Bold);
			SubHeadingTextColor = DarkGrayColor;

			CommandAreaFillColor = BackGrayColor;
			CommandAreaTextColor = Color.Black;

			TabStripFont = ControlFont;
			// Replaces the LightContrastColor value that _SetContrastColor put here. A later
			// contrast element in the XML will set it back to LightContrastColor.
			TabStripBackColor = FormFillColor;
			TabStripForeColor = FormTextColor;
			TabStripBorderColor = BorderGrayColor;
			TabStripSelectedBackColor = FormFillColor;
			TabStripSelectedForeColor = FormTextColor;

			StatusBarColor = LightLightContrastColor;
			StatusBarTextColor = FormTextColor;
			StatusBarFont = ControlFont;

			// Runs last so file values override every default assigned above; any failure leaves
			// the defaults in place.
			_LoadThemeXml();
		}



		/// <summary>
		/// Loads theme settings from the specified XML file.
		/// </summary>
		/// <param name="sFileName">Specifies the file to load.</param>
		public static bool LoadThemeXml(String sFileName)
		{
			// The null and empty checks throw before the try block, so they reach the caller
			// instead of becoming a false return.
			if (sFileName == null)
				throw new ArgumentNullException();
			if (sFileName == "")
				throw new ArgumentException();

			XmlTextReader aXmlReader = null;
			bool bOk = false;
			try
			{
				// Any exception from opening or parsing, including a malformed color or font
				// value, is caught below and returns false. Fields that were assigned before the
				// failing element keep their new values.
				aXmlReader = new XmlTextReader(sFileName);
				// Documents with a DTD are rejected, so entity definitions are never expanded.
				aXmlReader.DtdProcessing = DtdProcessing.Prohibit;
				// Dropping whitespace nodes lets ReadXml treat each child as an element without
				// skipping text between them.
				aXmlReader.WhitespaceHandling = WhitespaceHandling.None;
				aXmlReader.MoveToContent();

				Theme.ReadXml(aXmlReader, Path.GetDirectoryName(sFileName));

				bOk = true;
			}
			catch
			{
				bOk = false;
			}
			finally
			{
				if (aXmlReader != null)
				{
					aXmlReader.Close();
					aXmlReader = null;
				}
			}

			return bOk;
		}



		/// <summary>
		/// Reads and loads theme settings from the specified XmlReader.
		/// </summary>
		/// <param name="aXmlReader">Specifies the XmlReader to load.</param>
		/// <param name="sBasePath">The base path to apply to settings that need
		/// a file or directory path.</param>
		public static void ReadXml(XmlReader aXmlReader, String sBasePath)
		{
			// Expects a root element named Theme whose first child must be ContrastColor;
			// otherwise an ApplicationException is thrown.
			aXmlReader.ReadStartElement("Theme");

			// Be sure to load the contrast color first, because it is used
			// to calculate default value for other related colors

			if (aXmlReader.LocalName != "ContrastColor")
				throw new ApplicationException();
			// Resets all derived contrast colors from the file's base color before any explicit
			// override is read.
			_SetContrastColor(_ReadXmlColor(aXmlReader));

			// Each case consumes exactly one child element, so the loop ends at the closing Theme
			// tag. Unknown elements are skipped, which keeps older files readable.
			while (aXmlReader.NodeType == XmlNodeType.Element)
			{
				switch (aXmlReader.LocalName)
				{
					case "DarkContrastColor":
						DarkContrastColor = _ReadXmlColor(aXmlReader);
						// Each contrast override calls _UpdateContrastColor again, which rewrites
						// MenuStrip, HeadingText, TabStripBack and StatusBar colors. An explicit
						// element for one of those must therefore come after the contrast
						// elements, or it is overwritten.
						_UpdateContrastColor();
						break;

					case "LightContrastColor":
						LightContrastColor = _ReadXmlColor(aXmlReader);
						_UpdateContrastColor();
						break;

					case "LightLightContrastColor":
						LightLightContrastColor = _ReadXmlColor(aXmlReader);
						_UpdateContrastColor();
						break;

					case "ContrastForeColor":
						ContrastForeColor = _ReadXmlColor(aXmlReader);
						_UpdateContrastColor();
						break;

					case "DarkGrayColor":
						DarkGrayColor = _ReadXmlColor(aXmlReader);
						break;

					case "MediumGrayColor":
						MediumGrayColor = _ReadXmlColor(aXmlReader);
						break;

					case "GrayColor":
						GrayColor = _ReadXmlColor(aXmlReader);
						break;

					case "BorderGrayColor":
						BorderGrayColor = _ReadXmlColor(aXmlReader);
						break;

					case "BackGrayColor":
						BackGrayColor = _ReadXmlColor(aXmlReader);
						break;

					case "FormFont":
						_ReadXmlFont(aXmlReader, ref FormFont);
						break;

					case "FormFillColor":
						FormFillColor = _ReadXmlColor(aXmlReader);
						break;

					case "FormTextColor":
						FormTextColor = _ReadXmlColor(aXmlReader);
						break;

					case "MenuStripBackColor":
						MenuStripBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "MenuStripForeColor":
						MenuStripForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "BodyTextFont":
						_ReadXmlFont(aXmlReader, ref BodyTextFont);
						// Reading BodyTextFont also resets the bold variant to match. A
						// BodyTextBoldFont element must follow it to take effect, and the same
						// rule applies to Label and Control fonts.
						BodyTextBoldFont = new Font(BodyTextFont, FontStyle.Bold);
						break;

					case "BodyTextBoldFont":
						_ReadXmlFont(aXmlReader, ref BodyTextBoldFont);
						break;

					case "BodyTextColor":
						BodyTextColor = _ReadXmlColor(aXmlReader);
						break;

					case "LabelFont":
						_ReadXmlFont(aXmlReader, ref LabelFont);
						LabelBoldFont = new Font(LabelFont, FontStyle.Bold);
						break;

					case "LabelBoldFont":
						_ReadXmlFont(aXmlReader, ref LabelBoldFont);
						break;

					case "LabelColor":
						LabelColor = _ReadXmlColor(aXmlReader);
						break;

					case "ControlFont":
						_ReadXmlFont(aXmlReader, ref ControlFont);
						ControlBoldFont = new Font(ControlFont, FontStyle.Bold);
						break;

					case "ControlBoldFont":
						_ReadXmlFont(aXmlReader, ref ControlBoldFont);
						break;

					case "ControlForeColor":
						ControlForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "ControlGrayColor":
						ControlGrayColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonFont":
						_ReadXmlFont(aXmlReader, ref ButtonFont);
						break;

					case "ButtonBackColor":
						ButtonBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonForeColor":
						ButtonForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonBorderColor":
						ButtonBorderColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonDisabledBackColor":
						ButtonDisabledBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonDisabledForeColor":
						ButtonDisabledForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonDisabledBorderColor":
						ButtonDisabledBorderColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonPushedBackColor":
						ButtonPushedBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonPushedForeColor":
						ButtonPushedForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonPushedBorderColor":
						ButtonPushedBorderColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonCheckedBackColor":
						ButtonCheckedBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonCheckedForeColor":
						ButtonCheckedForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonCheckedBorderColor":
						ButtonCheckedBorderColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonDefaultBackColor":
						ButtonDefaultBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonDefaultForeColor":
						ButtonDefaultForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonDefaultBorderColor":
						ButtonDefaultBorderColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonHotBackColor":
						ButtonHotBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonHotForeColor":
						ButtonHotForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "ButtonHotBorderColor":
						ButtonHotBorderColor = _ReadXmlColor(aXmlReader);
						break;

					case "HeadingTextFont":
						_ReadXmlFont(aXmlReader, ref HeadingTextFont);
						break;

					case "HeadingTextColor":
						HeadingTextColor = _ReadXmlColor(aXmlReader);
						break;

					case "SubHeadingTextFont":
						_ReadXmlFont(aXmlReader, ref SubHeadingTextFont);
						break;

					case "SubHeadingTextColor":
						SubHeadingTextColor = _ReadXmlColor(aXmlReader);
						break;

					case "CommandAreaFillColor":
						CommandAreaFillColor = _ReadXmlColor(aXmlReader);
						break;

					case "CommandAreaTextColor":
						CommandAreaTextColor = _ReadXmlColor(aXmlReader);
						break;

					case "TabStripFont":
						_ReadXmlFont(aXmlReader, ref TabStripFont);
						break;

					case "TabStripBackColor":
						TabStripBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "TabStripForeColor":
						TabStripForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "TabStripBorderColor":
						TabStripBorderColor = _ReadXmlColor(aXmlReader);
						break;

					case "TabStripSelectedBackColor":
						TabStripSelectedBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "TabStripSelectedForeColor":
						TabStripSelectedForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "TabStripHotBackColor":
						TabStripHotBackColor = _ReadXmlColor(aXmlReader);
						break;

					case "TabStripHotForeColor":
						TabStripHotForeColor = _ReadXmlColor(aXmlReader);
						break;

					case "StatusBarColor":
						StatusBarColor = _ReadXmlColor(aXmlReader);
						break;

					case "StatusBarTextColor":
						StatusBarTextColor = _ReadXmlColor(aXmlReader);
						break;

					case "StatusBarFont":
						_ReadXmlFont(aXmlReader, ref StatusBarFont);
						break;

					default:
						// Skip moves past the whole unknown element, including its children.
						aXmlReader.Skip();
						break;
				}
			}

			// Consumes the closing Theme tag and throws if anything other than an end element
			// remains.
			aXmlReader.ReadEndElement();
		}

		/// <summary>
		/// Try to create a font with the specified face name.
		/// </summary>
		static Font _TryCreateFont(FontFamily[] vFontFamilies, String sFontName, float nFontSize)
		{
			// Search all font families for a matching face name.

			// GDI+ would always create a new font with some name you 
			// supply, but it would never throw an exception on a bogus name, 
			// it would just substitute a default font.

			// So to really know whether a given font is available, we have
			// walk and inspect all available font names.

			foreach (FontFamily aFontFamily in vFontFamilies)
			{
				// The comparison is exact and case-sensitive, and the first matching family wins.
				if (aFontFamily.Name == sFontName)
				{
					return new Font(aFontFamily, nFontSize);
				}
			}

			return null;
		}



		/// <summary>
		/// Reads an XML Font element.
		/// </summary>
		static void _ReadXmlFont(XmlReader aXmlReader, ref Font aFont)
		{
			// Starts from the current font, so any child element left out keeps its present value.
			String sFontName = aFont.Name;
			float nFontSize = aFont.Size;
			FontStyle aFontStyle = aFont.Style;
			bool bReadOk = false;

			// Children are checked in a fixed order: Name, then Size, then Style. A child out of
			// that order is not matched and makes ReadEndElement throw.
			aXmlReader.ReadStartElement();

			if (aXmlReader.IsStartElement("Name"))
			{
				sFontName = aXmlReader.ReadElementString();
				bReadOk = true;
			}

			if (aXmlReader.IsStartElement("Size"))
			{
				// XmlConvert parses with invariant formatting, so "9.5" works under any locale.
				nFontSize = (float)XmlConvert.ToDouble(aXmlReader.ReadElementString());
				bReadOk = true;
			}

			if (aXmlReader.IsStartElement("Style"))
			{
				// The integer is cast straight to FontStyle flags. For example, 1 gives Bold and 3
				// gives Bold plus Italic.
				aFontStyle = (FontStyle)XmlConvert.ToInt32(aXmlReader.ReadElementString());
				bReadOk = true;
			}

			aXmlReader.ReadEndElement();

			// The font is replaced only if at least one child was read. Given only
			// <Size>10</Size>, the result is the old name and style at 10 points.
			if (bReadOk)
			{
				aFont = new Font(sFontName, nFontSize, aFontStyle);
			}
		}

		/// <summary>
		/// Reads an XML Color element.
		/// </summary>
		static Color _ReadXmlColor(XmlReader aXmlReader)
		{
			String sColor = aXmlReader.ReadElementString();

			// The two keywords return the framework's Empty and Transparent values. Any other text
			// goes to ColorTranslator.FromHtml, which accepts hex forms like "#336699" and known
			// color names and throws on anything else.
			if (sColor == "Empty")
			{
				return Color.Empty;
			}

			if (sColor == "Transparent")
			{
				return Color.Transparent;
			}

			return ColorTranslator.FromHtml(sColor);
		}

		static bool _LoadThemeXml()
		{
			bool bOk = false;
			
			try
			{
				// Attempt to load a Theme.xml file on the path relative to the assembly
				String sAssemblyPath = Assembly.GetExecutingAssembly().Location;
				// Location can be empty when an assembly has no file on disk; in that case no
				// theme file is looked for.
				if (sAssemblyPath != null && sAssemblyPath != "")
				{
					String sThemeFile = Path.Combine(Path.GetDirectoryName(sAssemblyPath), "Theme.xml");
					// A missing Theme.xml is not an error; the defaults simply stay.
					if (File.Exists(sThemeFile))
					{
						// The empty catch below keeps path or file-system exceptions from escaping
						// the static constructor, where they would surface as a
						// TypeInitializationException.
						bOk = Theme.LoadThemeXml(sThemeFile);
					}
				}
			}
			catch
			{
			}

			return bOk;
		}



		/// <summary>
		/// Assign a new ContrastColor
		/// </summary>
		static void _SetContrastColor(Color aColor)
		{
			ContrastColor = aColor;

			ColorHSL aColorHsl = ColorHSL.FromRgb(aColor);

			// Bases are split at luminosity 160: a base below that gets white foreground text, and
			// one at or above gets black.
			if (aColorHsl.Luminosity < 160)
			{
				ContrastForeColor = Color.White;
			}
			else
			{
				ContrastForeColor = Color.Black;
			}

			// Darkens by a quarter of the luminosity, truncated to a byte. A luminosity of 201
			// becomes 150.
			aColorHsl.Luminosity = (byte)(aColorHsl.Luminosity * 0.75F);
			DarkContrastColor = aColorHsl.ToRgb();

			// The two light shades use fixed luminosity values and keep the base color's hue and
			// saturation.
			aColorHsl.Luminosity = 208;
			LightContrastColor = aColorHsl.ToRgb();

			aColorHsl.Luminosity = 224;
			LightLightContrastColor = aColorHsl.ToRgb();

			// Pushes the new shades into the dependent UI colors.
			_UpdateContrastColor();
		}



		/// <summary>
		/// Keep some values in sync with related contrast colors.
		/// </summary>
		static void _UpdateContrastColor()
		{
			// Shared by _SetContrastColor and each contrast override in ReadXml, so these five
			// fields always follow the latest contrast values. A value set directly is lost at the
			// next contrast change.
			MenuStripForeColor = ContrastForeColor;
			MenuStripBackColor = DarkContrastColor;
			HeadingTextColor = DarkContrastColor;
			TabStripBackColor = LightContrastColor;
			StatusBarColor = LightLightContrastColor;
		}



		/// <summary>
		/// Set once by the static constructor and not changed by ReadXml.
		/// </summary>
		public static Font DefaultFont;

		public static Color ContrastColor;
		public static Color DarkContrastColor;
		public static Color LightContrastColor;
		public static Color LightLightContrastColor;
		public static Color ContrastForeColor;

		public static Color DarkGrayColor;
		public static Color MediumGrayColor;
		public static Color GrayColor;
		public static Color BorderGrayColor;
		public static Color BackGrayColor;


		public static Font FormFont;
		public static Color FormFillColor;
		public static Color FormTextColor;
		
		/// <summary>
		/// There is no XML-independent default for these two; they come only from
		/// _UpdateContrastColor or explicit elements.
		/// </summary>
		public static Color MenuStripBackColor;
		public static Color MenuStripForeColor;
		
		public static Font BodyTextFont;
		public static Font BodyTextBoldFont;
		public static Color BodyTextColor;
		
		public static Font LabelFont;
		public static Font LabelBoldFont;
		public static Color LabelColor;
		
		public static Font ControlFont;
		public static Font ControlBoldFont;
		public static Color ControlForeColor;
		public static Color ControlGrayColor;
		
		public static Font ButtonFont;
		public static Color ButtonBackColor;
		public static Color ButtonForeColor;
		public static Color ButtonBorderColor;
		
		/// <summary>
		/// The static constructor assigns none of the disabled, pushed, checked, default and hot
		/// button colors. They remain Color.Empty unless Theme.xml provides them.
		/// </summary>
		public static Color ButtonDisabledBackColor;
		public static Color ButtonDisabledForeColor;
		public static Color ButtonDisabledBorderColor;
		
		public static Color ButtonPushedBackColor;
		public static Color ButtonPushedForeColor;
		public static Color ButtonPushedBorderColor;
		
		public static Color ButtonCheckedBackColor;
		public static Color ButtonCheckedForeColor;
		public static Color ButtonCheckedBorderColor;
		
		public static Color ButtonDefaultBackColor;
		public static Color ButtonDefaultForeColor;
		public static Color ButtonDefaultBorderColor;
		
		public static Color ButtonHotBackColor;
		public static Color ButtonHotForeColor;
		public static Color ButtonHotBorderColor;
		
		public static Font HeadingTextFont;
		public static Color HeadingTextColor;
		
		public static Font SubHeadingTextFont;
		public static Color SubHeadingTextColor;
		
		public static Color CommandAreaFillColor;
		public static Color CommandAreaTextColor;
		
		public static Font TabStripFont;
		public static Color TabStripBackColor;
		public static Color TabStripForeColor;
		public static Color TabStripBorderColor;
		public static Color TabStripSelectedBackColor;
		public static Color TabStripSelectedForeColor;
		/// <summary>
		/// The tab strip hot colors likewise have no constructor default and stay Color.Empty
		/// unless the XML sets them.
		/// </summary>
		public static Color TabStripHotBackColor;
		public static Color TabStripHotForeColor;
		
		public static Color StatusBarColor;
		public static Color StatusBarTextColor;
		public static Font StatusBarFont;


	}
}
