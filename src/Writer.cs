using System;
using System.IO;
using System.Reflection;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Color = iTextSharp.text.BaseColor;

/// <summary>
/// Simple wrapper around iTextSharp for creating a PDF document
/// </summary>
public class Writer
{
    /// <summary>
    /// An itextsharp.text.document reference to keep internally
    /// </summary>
    private Document document;

    /// <summary>
    /// A pdf writer reference to keep internally
    /// </summary>
    private PdfWriter writer;

    /// <summary>
    /// The full path to the PDF file being created/
    /// </summary>
    public string pdfFilePath
    {
        // Returns the path exactly as it was given to the constructor.
        get { return p_pdfFilePath; }
    }

    private string p_pdfFilePath = string.Empty;

    /// <summary>
    /// Current font to use for next batch of text output
    /// </summary>
    private Font p_currentFont = FontFactory.GetFont("HELVETICA", 12, new Color(0, 0, 0));

    /// <summary>
    /// List of available PDF fonts
    /// </summary>
    public enum PDFFont
    {
        /// <summary>
        /// SetFont turns each name into a FontFactory name by replacing '_' with '-', so a new
        /// entry must match a built-in font under that rule.
        /// </summary>
        COURIER,
        HELVETICA,
        TIMES_ROMAN,
        SYMBOL,
        ZAPFDINGBATS
    }

    /// <summary>
    /// List of available page sizes
    /// </summary>
    public enum PDFPageSize
    {
        /// <summary>
        /// FindPageSize looks each name up by reflection as a static field of PageSize. A new entry
        /// needs a matching field, or it throws when used.
        /// </summary>
        LETTER,
        NOTE,
        LEGAL,
        TABLOID,
        EXECUTIVE,
        POSTCARD,
        A0,
        A1,
        A2,
        A3,
        A4,
        A5,
        A6,
        A7,
        A8,
        A9,
        A10,
        B0,
        B1,
        B2,
        B3,
        B4,
        B5,
        B6,
        B7,
        B8,
        B9,
        B10,
        ARCH_E,
        ARCH_D,
        ARCH_C,
        ARCH_B,
        ARCH_A,
        FLSA,
        FLSE,
        HALFLETTER,
        _11X17,
        ID_1,
        ID_2,
        ID_3,
        LEDGER,
        CROWN_QUARTO,
        LARGE_CROWN_QUARTO,
        DEMY_QUARTO,
        ROYAL_QUARTO,
        CROWN_OCTAVO,
        LARGE_CROWN_OCTAVO,
        DEMY_OCTAVO,
        ROYAL_OCTAVO,
        SMALL_PAPERBACK,
        PENGUIN_SMALL_PAPERBACK,
        PENGUIN_LARGE_PAPERBACK
    }

    /// <summary>
    /// List of horizontal aligntment options
    /// </summary>
    public enum PDFHorizAlign
    {
        CENTER,
        JUSTIFIED,
        JUSTIFIED_ALL,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// List of vertical alignment options
    /// </summary>
    public enum PDFVertAlign
    {
        BOTTOM,
        MIDDLE,
        TOP,
    }

    /// <summary>
    /// List of font styles.
    /// </summary>
    public enum PDFFontStyle
    {
        NORMAL,
        BOLD,
        ITALIC,
        BOLDITALIC,
        STRIKETHRU,
        UNDERLINE
    }

    /// <summary>
    /// Create a new instance of this object for writing a new PDF.
    /// </summary>
    /// <param name="filePath">The full path (c:\path\to\file.pdf) for the PDF being created</param>
    public Writer(string filePath)
    {
        p_pdfFilePath = filePath; // set the PDF file path
        document = new iTextSharp.text.Document(); // create the document
        // FileMode.Create creates the file or truncates an existing one at this point, so a bad
        // path fails in the constructor rather than at Open().
        writer = PdfWriter.GetInstance(document, new FileStream(p_pdfFilePath, FileMode.Create));
    }

    /// <summary>
    /// Add a simple 2-Row Header/Footer to each page (see inside for layout).
    /// </summary>
    /// <param name="headerTitle">Title of the document (top-center, 8pt text, 100,100,100 gray)</param>
    /// <param name="headerLeft">Text in the upper-left (8pt text, 100,100,100 gray)</param>
    /// <param name="headerRight">Text in the upper-right (8pt text, 100,100,100 gray)</param>
    /// <param name="footerTitle">Title of the document (bottom-center, 8pt text, 100,100,100 gray)</param>
    public void AddSimpleHeaderFooter(string headerTitle, string headerLeft, string headerRight, string footerTitle)
    {
        // see if the document is open
        if (!document.IsOpen())
        {
            // set the padding to have extra room for the header and footer
            document.SetMargins(40, 40, 65, 55);
            PDF_Tests.SimpleHeaderFooter iTextSharpHeaderFooter = new PDF_Tests.SimpleHeaderFooter();
            writer.PageEvent
                = iTextSharpHeaderFooter;

            // The texts can be set after the handler is attached, because Open() has not been
            // called yet and no page has been produced.
            iTextSharpHeaderFooter.HeaderTitle = headerTitle;
            iTextSharpHeaderFooter.FooterTitle = footerTitle;

            iTextSharpHeaderFooter.HeaderLeft = headerLeft;
            iTextSharpHeaderFooter.HeaderRight = headerRight;                                   
        }
        else
        {
            // you have to apply this before Open() is called
            throw new ApplicationException("Simple Header/Footer must be set prior to calling the Open() method/function");
        }
    }

    /// <summary>
    /// Open the document for writing and prepare for layout of the content
    /// </summary>
    public void Open()
    {
        // Page size and margins set before this call apply from the first page on.
        document.Open();
    }

    /// <summary>
    /// Set the layout/size of the next page to be added to the document
    /// </summary>
    /// <param name="pageSize">Size of the next page</param>
    /// <param name="portrait">Portrait/landscape setting</param>
    public void SetNextPageLayout(PDFPageSize pageSize, bool portrait)
    {
        // This takes effect when the next page starts. Before Open() that is the first page;
        // afterwards it only applies after NewPage().
        document.SetPageSize(FindPageSize(pageSize, portrait));
    }

    /// <summary>
    /// If you want to use a custom page size then use this
    /// </summary>
    /// <param name="x">Width of the next page (in points)</param>
    /// <param name="y">Height of the next page (in points)</param>
    public void SetNextPageLayout(float x, float y) // overload for custom sizes
    {
        // x is the width and y the height, in points at 72 per inch. No rotation is applied.
        document.SetPageSize(new Rectangle(x, y));
    }

    /// <summary>
    /// Add a new page to the document
    /// </summary>
    public void NewPage()
    {
        // Each new page needs content added to it, because iTextSharp does not emit an empty page.
        document.NewPage();
    }

    /// <summary>
    /// Set the font settings for the next batch of content being output to the PDF
    /// </summary>
    /// <param name="font">The font to use (Courier|Helvetica|Times_Roman|Symbol|ZapfDingbats)</param>
    /// <param name="size">Size of the font (in points; 1pt=1/72"; 1"=2.54cm; 1pt=2.54/72cm)</param>
    /// <param name="style">Font style (Normal|Bold|Italic|Bolditalic|Strikethru|Underline</param>
    /// <param name="colour">Uses the 32-bit uint color format 0xTTRRGGBB; where TT=Transparency; RR,GG,BB|Red,Green,Blue Color</param>
    public void SetFont(PDFFont font, float size, PDFFontStyle style, uint colour)
    {
        // The other names have no underscore and pass through unchanged, e.g. HELVETICA.
        string FontName = font.ToString().Replace("_", "-"); // FontFactory knows TIMES_ROMAN as Times-Roman
        byte[] c = GetColour(colour);

        // Only bytes 2, 1 and 0 (red, green, blue) are used. Alpha is dropped, so 0xFF0000FF and
        // 0x000000FF both give pure blue.
        p_currentFont = FontFactory.GetFont(FontName, size, GetFontStyle(style), new Color(c[2], c[1], c[0]));
    }

    /// <summary>
    /// Add a new Phrase of text to be added to the PDF document.
    /// </summary>
    /// <param name="text">The text to add to the PDF</param>
    public void AddPhrase(string text)
    {
        // A Phrase carries no line break, so consecutive phrases continue on the same line.
        document.Add(new Phrase(text, p_currentFont));
    }

    /// <summary>
    /// Add a new paragraph of text to the PDF document.  This is text that will flow (beginning at the current cursor location) to fill the page.
    /// </summary>
    /// <param name="text">The text to add to the PDF</param>
    /// <param name="align">Horizontal alignment (Center|Justified|justified_all|Left|Right)</param>
    public void AddParagraph(string text, PDFHorizAlign align)
    {
        // The font object is captured now. SetFont replaces p_currentFont rather than changing it,
        // so text already added keeps its font.
        Paragraph p = new Paragraph(text, p_currentFont);
        p.Alignment = GetHorizTextAlignment(align);

        document.Add(p);
    }

    /// <summary>
    /// Add a table to the PDF (NOTE: this is a simple table.  Review iTextSharp documents for a more advanced table feature-set/layout).
    /// </summary>
    /// <param name="headers">Array of header texts</param>
    /// <param name="columnWidths">Float array of widths for each column</param>
    /// <param name="data">String multi-dim array of data; if null (or data.length == 0) then no data is added and only headers (if used) are output.</param>
    /// <param name="showHeader">True to show the header text</param>
    /// <param name="bgColour">Background color to use (0xTTRRGGBB==> TT:Transparency, RR:Red Value, GG:Green Value, BB:Blue Value</param>
    /// <param name="colourAlternateLines">If True then the first line you be bgColour and the next line will be White, etc...; if FALSE then all lines will be bgColour</param>
    /// <param name="horizAlign">Horizontal alignment within the column/row. This affects both header and body text (Center|Justified|justified_all|Left|Right)</param>
    /// <param name="vertAlign">Vertical alignment within the column/row. This affects both header and body text (Bottom|Middle|Top)</param>
    /// <param name="minHeight">If minimum height is larger then the text of a row then it will increase the height of the table row</param>
    /// <param name="borderWidth">Width of each cell border; if you specific a 0 then the header cells will have top/bottom borders and the body border width will be 0; if you pass a negative value then the border width will be 0</param>
    public void AddSimpleTable(string[] headers, float[] columnWidths, string[,] data, bool showHeader, uint bgColour, bool colourAlternateLines, PDFHorizAlign horizAlign, PDFVertAlign vertAlign, float minHeight, float borderWidth)
    {
        int iLoop = 0, iLoop2 = 0;
        int iColCount = 0;
        int iDataColCount = 0;
        string data_txt = "";

        // find out if there is additional rows of data or not
        if (data != null)
        {
            // An array with zero rows still reports its column length, so rows are checked first.
            // Zero rows counts as no data.
            if (data.GetLength(0) > 0)
            {
                iDataColCount = data.GetLength(1);
            }
            else
            {
                iDataColCount = 0; // no data	
            }
        }
        else
        {
            iDataColCount = 0; // no data
        }

        if (showHeader)
        {
            // The wider of headers and data sets the column count, and the shorter side is padded
            // with empty cells. For example, 2 headers and 3 data columns give 3 columns.
            iColCount = Math.Max(headers.GetLength(0), iDataColCount);
        }
        else
        {
            // Without a header, the headers array is never read.
            iColCount = iDataColCount;
        }

        PdfPTable table = new PdfPTable(iColCount); // simple table with number of columns based on particular need...
        // columnWidths holds relative widths and needs one entry per column. {1, 2} gives one
        // third and two thirds.
        table.SetWidths(columnWidths);
        // The table fills the full width between the page margins.
        table.WidthPercentage = 100; //percentage

        byte[] c = GetColour(bgColour); // get the bg-color
        PdfPCell tCell;

        Color bgcolour = new Color(255, 255, 255);

        // A negative width becomes 0, which then selects the header's top-and-bottom-only lines
        // below.
        if (borderWidth < 0)
        {
            borderWidth = 0;
        }

        if (showHeader)
        {
            // header row
            for (iLoop = 0; iLoop < iColCount; iLoop++)
            {
                if (iLoop >= headers.GetLength(0))
                {
                    data_txt = "";
                }
                else
                {
                    data_txt = headers[iLoop];
                }

                // Header text uses the current font's family, size and colour, forced to bold.
                tCell = new PdfPCell(new Phrase(data_txt, FontFactory.GetFont(p_currentFont.Familyname, p_currentFont.Size, Font.BOLD, p_currentFont.Color)));

                // Text is positioned by the font ascender, so vertical alignment is measured from
                // the glyph tops.
                tCell.UseAscender = true;
                tCell.HorizontalAlignment = GetHorizTextAlignment(horizAlign);
                tCell.VerticalAlignment = GetVertTextAlignment(vertAlign);
                tCell.MinimumHeight = minHeight;

                // With no border, the header keeps 1pt lines above and below so it still stands
                // apart from the body. Body cells get no lines.
                if (borderWidth == 0)
                {
                    tCell.BorderWidthLeft = 0;
                    tCell.BorderWidthRight = 0;
                    tCell.BorderWidthTop = 1;
                    tCell.BorderWidthBottom = 1;
                }
                else
                {
                    tCell.BorderWidth = borderWidth;
                }

                table.AddCell(tCell);

            } // for (iLoop...

            // The header is marked to repeat on each page only when body rows follow it.
            if (iDataColCount > 0)
            {
                table.HeaderRows = 1; // tells iTextSharp that there is XX number of header rows
            }
        } // if (showHeader...

        // rest of the table (body)
        table.DefaultCell.BorderWidth = 1;

        // Without alternation every body row uses bgColour. The colour is built once and shared by
        // all cells.
        if (!colourAlternateLines)
        {
            bgcolour = new Color(c[2], c[1], c[0]);
        }
        // The null test sits in the loop condition, so a null data array simply adds no rows.
        for (iLoop = 0; data != null && iLoop < data.GetLength(0); iLoop++) // for each row...
        {
            if (colourAlternateLines)
            {
                // Even rows (0, 2, ...) take bgColour, and the reset after the row leaves odd rows
                // white. Three rows give coloured, white, coloured.
                if (iLoop % 2 == 0)
                {
                    bgcolour = new Color(c[2], c[1], c[0]);
                }
            }

            for (iLoop2 = 0; iLoop2 < iColCount; iLoop2++) // for each column to be added...
            {
                // This only happens with a header wider than the data. The extra cells are blank.
                if (iLoop2 >= data.GetLength(1))
                {
                    data_txt = "";
                }
                else
                {
                    data_txt = data[iLoop, iLoop2];
                }

                tCell = new PdfPCell(new Phrase(data_txt, p_currentFont));
                tCell.UseAscender = true;
                tCell.HorizontalAlignment = GetHorizTextAlignment(horizAlign);
                tCell.VerticalAlignment = GetVertTextAlignment(vertAlign);
                tCell.MinimumHeight = minHeight;

                tCell.BackgroundColor = bgcolour;
                tCell.BorderWidth = borderWidth;

                table.AddCell(tCell);
            } // for (iLoop2...

            // Restores white after an even row so that the next, odd row is not coloured.
            if (colourAlternateLines)
            {
                if (iLoop % 2 == 0)
                {
                    bgcolour = new Color(255, 255, 255);
                }
            }
        } // for (iLoop...

        document.Add(table);
    }

    /// <summary>
    /// Add an image to the PDF
    /// </summary>
    /// <param name="fileName">The fully qualified path to the image being added | iTextSharp.text.Image.GetInstance(filename)</param>
    /// <param name="align">Horizontal alignment (Center|Justified|justified_all|Left|Right)</param>
    /// <param name="scalePercent">The percent-scale of the image (100=100%, 50=50%, etc..) | ((iTextSharp.text.Image)OBJECT).scalepercent(scalepercent)</param>
    public void AddImage(string fileName, PDFHorizAlign align, float scalePercent)
    {
        // The file is read here, so a missing or unreadable image fails before anything is added.
        Image image = Image.GetInstance(fileName);
        image.Alignment = GetImageAlignment(align);
        // The value is a percentage of the natural size. 50 makes a 40-pixel-wide image 20 points
        // wide.
        image.ScalePercent(scalePercent);

        document.Add(image);
    }

    /// <summary>
    /// Method sets the metadata of the document (empty values are skipped).
    /// </summary>
    /// <param name="title">Sets the document title</param>
    /// <param name="subject">Sets the document subject</param>
    /// <param name="keywords">Sets the document keywords</param>
    /// <param name="author">Sets the document author</param>
    /// <param name="creator">Sets the document creator</param>
    public void AddMetaData(string title, string subject, string keywords, string author, string creator)
    {
        // Only the empty string counts as missing. Any other value is passed on as given.
        if (title != "")
        {
            document.AddTitle(title);
        }

        if (subject != "")
        {
            document.AddSubject(subject);
        }

        if (keywords != "")
        {
            document.AddKeywords(keywords);
        }

        if (author != "")
        {
            document.AddAuthor(author);
        }

        if (creator != "")
        {
            document.AddCreator(creator);
        }
    }

    /// <summary>
    /// Closes the document and commits all the content.
    /// </summary>
    public void Close()
    {
        // Finishes the last page and writes the file. The footer's page total is filled in at this
        // point.
        document.Close();
    }

    #region Private Utilities

    /// <summary>
    /// Convert the known PDF size to a iTextSharp.text.Rectangle object.
    /// </summary>
    /// <param name="pageSize">Enumerated page size</param>
    /// <param name="portrait">Portrait/landscape setting</param>
    private Rectangle FindPageSize(PDFPageSize pageSize, bool portrait)
    {
        // convert known sizes to iTextSharp.text.Rectangle object
        string strSize = pageSize.ToString();
        // The lookup is by name and case-insensitive. ROYAL_QUARTO becomes ROYALQUARTO, while
        // _11X17 keeps its leading underscore because the first character is never changed. A name
        // with no matching field makes GetField return null, and GetValue then throws.
        Rectangle r = (Rectangle)typeof(PageSize).GetField(strSize[0] + strSize.Substring(1).Replace("_", ""), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase).GetValue(null); // the port names the fields without underscores (but _11X17)

        // do rotation, if needed
        if (portrait)
        {
            return r;
        }
        else
        {
            // Rotate swaps width and height: A4 at 595 x 842 becomes 842 x 595.
            return r.Rotate();
        }
    }

    /// <summary>
    /// Split the colour (uint/argb) and return an array containing: 0)Blue, 1) Green, 2) Red, 3) Alpa (all values from 0-255) 
    /// </summary>
    /// <param name="colour">an argb value uint (unsigned 32-bit int)</param>
    private byte[] GetColour(uint colour)
    {
        // For example, 0xFF336699 gives {0x99, 0x66, 0x33, 0xFF}: blue 153, green 102, red 51,
        // alpha 255. Callers read indices 2, 1 and 0 as red, green and blue.
        byte[] argb = new byte[4];

        argb[3] = (byte)((colour & 0xff000000) >> 24);
        argb[2] = (byte)((colour & 0x00ff0000) >> 16);
        argb[1] = (byte)((colour & 0x0000ff00) >> 8);
        argb[0] = (byte)(colour & 0x000000ff);

        return argb;
    }

    /// <summary>
    /// Convert a known enum value to the appropriate iTextSharp value
    /// </summary>
    /// <param name="align">Enumerated alignment</param>
    private int GetHorizTextAlignment(PDFHorizAlign align)
    {
        // Values outside the enum, such as a cast int, fall back to left alignment.
        switch (align)
        {
            case PDFHorizAlign.CENTER:
                return iTextSharp.text.Element.ALIGN_CENTER;
            case PDFHorizAlign.JUSTIFIED:
                return iTextSharp.text.Element.ALIGN_JUSTIFIED;
            case PDFHorizAlign.JUSTIFIED_ALL:
                return iTextSharp.text.Element.ALIGN_JUSTIFIED_ALL;
            case PDFHorizAlign.LEFT:
                return iTextSharp.text.Element.ALIGN_LEFT;
            case PDFHorizAlign.RIGHT:
                return iTextSharp.text.Element.ALIGN_RIGHT;
            default:
                return iTextSharp.text.Element.ALIGN_LEFT;
        } // switch (align...
    }

    /// <summary>
    /// Convert a known enum value to the appropriate iTextSharp value
    /// </summary>
    /// <param name="align">Enumerated alignment</param>
    private int GetVertTextAlignment(PDFVertAlign align)
    {
        // Values outside the enum fall back to middle.
        switch (align)
        {
            case PDFVertAlign.BOTTOM:
                return iTextSharp.text.Element.ALIGN_BOTTOM;
            case PDFVertAlign.MIDDLE:
                return iTextSharp.text.Element.ALIGN_MIDDLE;
            case PDFVertAlign.TOP:
                return iTextSharp.text.Element.ALIGN_TOP;
            default:
                return iTextSharp.text.Element.ALIGN_MIDDLE;
        } // switch (align...
    }

    /// <summary>
    /// Convert a known enum value to the appropriate iTextSharp value
    /// </summary>
    /// <param name="align">Enumerated alignment</param>
    private int GetImageAlignment(PDFHorizAlign align)
    {
        // This is the same mapping as GetHorizTextAlignment, used for Image.Alignment.
        switch (align)
        {
            case PDFHorizAlign.CENTER:
                return iTextSharp.text.Element.ALIGN_CENTER;
            case PDFHorizAlign.JUSTIFIED:
                return iTextSharp.text.Element.ALIGN_JUSTIFIED;
            case PDFHorizAlign.JUSTIFIED_ALL:
                return iTextSharp.text.Element.ALIGN_JUSTIFIED_ALL;
            case PDFHorizAlign.LEFT:
                return iTextSharp.text.Element.ALIGN_LEFT;
            case PDFHorizAlign.RIGHT:
                return iTextSharp.text.Element.ALIGN_RIGHT;
            default:
                return iTextSharp.text.Element.ALIGN_LEFT;
        } // switch (align...
    }

    /// <summary>
    /// conver the PDFFontStyle enum to the integer value iTextSharp uses
    /// </summary>
    /// <param name="style">enumerated font style</param>
    private int GetFontStyle(PDFFontStyle style)
    {
        // Values outside the enum fall back to normal.
        switch (style)
        {
            case PDFFontStyle.BOLD:
                return iTextSharp.text.Font.BOLD;
            case PDFFontStyle.BOLDITALIC:
                return iTextSharp.text.Font.BOLDITALIC;
            case PDFFontStyle.ITALIC:
                return iTextSharp.text.Font.ITALIC;
            case PDFFontStyle.NORMAL:
                return iTextSharp.text.Font.NORMAL;
            case PDFFontStyle.STRIKETHRU:
                return iTextSharp.text.Font.STRIKETHRU;
            case PDFFontStyle.UNDERLINE:
                return iTextSharp.text.Font.UNDERLINE;
            default:
                return iTextSharp.text.Font.NORMAL;
        } // switch (style...
    }

    #endregion
}
