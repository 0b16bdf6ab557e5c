/*
 * Exercises the Writer end to end: each test writes a PDF into its own temporary folder, closes
 * it, and reopens it with iTextSharp's PdfReader. The checks cover page count, page sizes,
 * content-stream operators, page resources and the document info. xUnit builds a new instance per
 * test, so Dispose deletes that test's folder and every file in it. Helpers read a page's content
 * stream as text so operators such as "(text)Tj" and "r g b rg" can be searched, and list the font
 * or XObject dictionaries a page uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using Xunit;

/// <summary>
/// Each test writes a PDF through Writer into a temporary folder and reads it back with PdfReader.
/// </summary>
public class WriterTests : IDisposable
{
    /// <summary>
    /// Created as the instance is built, so every test writes into a folder of its own.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory("writer-tests").FullName;

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    private string NewPath()
    {
        // A GUID file name keeps paths distinct when one test writes several documents.
        return Path.Combine(folder, Guid.NewGuid() + ".pdf");
    }

    private static string Content(PdfReader reader, int page)
    {
        // Latin-1 maps each byte to one character, so operators and literal strings in the stream
        // come through unchanged.
        return Encoding.Latin1.GetString(reader.GetPageContent(page));
    }

    private static IEnumerable<PdfDictionary> Resources(PdfReader reader, int page, PdfName kind)
    {
        // If the page has no resources of this kind the chain fails, which turns a missing font or
        // image into a failed test.
        PdfDictionary dict = reader.GetPageN(page).GetAsDict(PdfName.Resources).GetAsDict(kind);
        // Resource entries are usually indirect references, so GetPdfObject resolves each one to
        // its dictionary.
        return dict.Keys.Select(key => (PdfDictionary)PdfReader.GetPdfObject(dict.Get(key)));
    }

    private static int Count(string text, string part)
    {
        // Escaping makes the search literal, so the dots in "0.2 0.4 0.6 rg" match only dots.
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    [Fact]
    public void WritesAPageForEachNewPage()
    {
        string path = NewPath();
        Writer pdf = new Writer(path);
        pdf.Open();
        pdf.AddPhrase("one");
        pdf.NewPage();
        pdf.AddPhrase("two");
        pdf.Close();

        Assert.Equal(path, pdf.pdfFilePath);
        PdfReader reader = new PdfReader(path);
        Assert.Equal(2, reader.NumberOfPages);
        // Text appears as a literal string followed by Tj, so finding "(two)Tj" on page 2 shows
        // that NewPage moved later text to the new page.
        Assert.Contains("(two)Tj", Content(reader, 2));
    }

    [Fact]
    public void HeaderAndFooterAreOnEveryPage()
    {
        string path = NewPath();
        Writer pdf = new Writer(path);
        pdf.AddSimpleHeaderFooter("Head Title", "Left Text", "Right Text", "Foot Title");
        pdf.Open();
        pdf.AddPhrase("one");
        pdf.NewPage();
        pdf.AddPhrase("two");
        pdf.Close();

        PdfReader reader = new PdfReader(path);
        for (int page = 1; page <= 2; page++)
        {
            string content = Content(reader, page);
            // The footer text stops at "Page N of " because the total is added separately, and
            // "Created On " is matched as a prefix since a date follows it.
            foreach (string text in new[] { "(Head Title)", "(Left Text)", "(Right Text)", "(Foot Title)", "(Page " + page + " of )", "(Created On " })
            {
                Assert.Contains(text, content);
            }
            // the total page count is written into the footer template when the document closes
            PdfDictionary template = Resources(reader, page, PdfName.Xobject).Single();
            Assert.Contains("(2)Tj", Encoding.Latin1.GetString(PdfReader.GetStreamBytes((PrStream)template)));
        }

        // only the left header text: the titles and the right text are left null
        path = NewPath();
        pdf = new Writer(path);
        // The null titles and right text must pass through Open and Close without failing.
        pdf.AddSimpleHeaderFooter(null, "Left Only", null, null);
        pdf.Open();
        pdf.AddPhrase("one");
        pdf.Close();
        Assert.Contains("(Left Only)", Content(new PdfReader(path), 1));
    }

    [Fact]
    public void HeaderAndFooterAfterOpenThrows()
    {
        Writer pdf = new Writer(NewPath());
        pdf.Open();
        // The header and footer are fixed once the document is open, so a late call throws, yet
        // the document still closes normally.
        Assert.Throws<ApplicationException>(() => pdf.AddSimpleHeaderFooter("a", "b", "c", "d"));
        pdf.AddPhrase("text");
        pdf.Close();
    }

    [Fact]
    public void EveryPageSizeLandscapeAndCustomSizeGiveTheirPages()
    {
        string path = NewPath();
        Writer pdf = new Writer(path);
        Writer.PDFPageSize[] sizes = Enum.GetValues<Writer.PDFPageSize>();
        pdf.Open();
        foreach (Writer.PDFPageSize size in sizes)
        {
            pdf.SetNextPageLayout(size, true);
            pdf.NewPage();
            pdf.AddPhrase(size.ToString());
        }
        pdf.SetNextPageLayout(Writer.PDFPageSize.A4, false);
        pdf.NewPage();
        pdf.AddPhrase("landscape");
        pdf.SetNextPageLayout(300, 400);
        pdf.NewPage();
        pdf.AddPhrase("custom");
        pdf.Close();

        PdfReader reader = new PdfReader(path);
        // NewPage is called sizes.Length + 2 times with nothing written before the first call, so
        // this count means the empty page from Open() is not kept.
        Assert.Equal(sizes.Length + 2, reader.NumberOfPages);
        Func<int, string> pageSize = page => reader.GetPageSizeWithRotation(page).Width + " x " + reader.GetPageSizeWithRotation(page).Height;
        // With true the size stays portrait, for example LETTER at 612 by 792 points. False on A4
        // swaps it to 842 by 595, and the custom page is 300 by 400.
        Assert.Equal("612 x 792", pageSize(1 + Array.IndexOf(sizes, Writer.PDFPageSize.LETTER)));
        Assert.Equal("792 x 1224", pageSize(1 + Array.IndexOf(sizes, Writer.PDFPageSize._11X17)));
        Assert.Equal("842 x 595", pageSize(sizes.Length + 1));
        Assert.Equal("300 x 400", pageSize(sizes.Length + 2));
    }

    [Fact]
    public void TextIsWrittenInTheFontStyleAndColourSet()
    {
        string path = NewPath();
        Writer pdf = new Writer(path);
        pdf.Open();
        foreach (Writer.PDFFont font in Enum.GetValues<Writer.PDFFont>())
        {
            pdf.SetFont(font, 10, Writer.PDFFontStyle.NORMAL, 0xFF000000);
            pdf.AddPhrase("a");
        }
        pdf.SetFont(Writer.PDFFont.TIMES_ROMAN, 14, Writer.PDFFontStyle.BOLD, 0xFF0000FF);
        pdf.AddPhrase("bold phrase");
        pdf.AddParagraph("bold paragraph", Writer.PDFHorizAlign.RIGHT);
        pdf.Close();

        PdfReader reader = new PdfReader(path);
        // Sorting the base font names keeps the check independent of the order of the resource
        // keys.
        string[] fonts = Resources(reader, 1, PdfName.Font).Select(font => font.Get(PdfName.Basefont).ToString()).OrderBy(name => name).ToArray();
        // Every PDFFont at NORMAL plus the bold Times text yields these six base fonts, with bold
        // Times being a separate font.
        Assert.Equal(new[] { "/Courier", "/Helvetica", "/Symbol", "/Times-Bold", "/Times-Roman", "/ZapfDingbats" }, fonts);
        string content = Content(reader, 1);
        // 0xFF0000FF becomes the fill colour 0 0 1, each of the low three bytes divided by 255.
        Assert.Contains("0 0 1 rg", content);
        Assert.Contains("(bold phrase)", content);
        Assert.Contains("(bold paragraph)", content);
    }

    /// <summary>
    /// Writes one table whose fill 0xFF336699 appears in the stream as "0.2 0.4 0.6 rg", since
    /// 0x33, 0x66 and 0x99 over 255 give 0.2, 0.4 and 0.6.
    /// </summary>
    private string TableContent(string[,] data, bool colourAlternateLines)
    {
        string path = NewPath();
        Writer pdf = new Writer(path);
        pdf.Open();
        pdf.AddSimpleTable(new[] { "H1", "H2" }, new[] { 1f, 2f }, data, true, 0xFF336699, colourAlternateLines, Writer.PDFHorizAlign.LEFT, Writer.PDFVertAlign.MIDDLE, 30, 1);
        pdf.Close();
        return Content(new PdfReader(path), 1);
    }

    private static readonly string[,] rows = { { "a1", "a2" }, { "b1", "b2" }, { "c1", "c2" } };

    [Fact]
    public void TableWritesHeaderAndColouredRows()
    {
        string content = TableContent(rows, false);
        foreach (string text in new[] { "(H1)", "(H2)", "(a1)", "(b2)", "(c1)" })
        {
            Assert.Contains(text, content);
        }
        // Without alternation both cells of all three data rows are filled, 3 × 2 = 6; the header
        // is not drawn in this colour, as the null-data test shows.
        Assert.Equal(6, Count(content, "0.2 0.4 0.6 rg"));
    }

    [Fact]
    public void TableColoursAlternateLines()
    {
        // Alternation fills two of the three data rows, 2 × 2 = 4.
        Assert.Equal(4, Count(TableContent(rows, true), "0.2 0.4 0.6 rg"));
    }

    [Fact]
    public void TableWithoutDataWritesOnlyTheHeaderRow()
    {
        // Null data is accepted and leaves just the header row.
        string content = TableContent(null, false);
        Assert.Contains("(H1)", content);
        Assert.Contains("(H2)", content);
        Assert.DoesNotContain("0.2 0.4 0.6 rg", content);
    }

    [Fact]
    public void ImageIsScaled()
    {
        string image = Path.Combine(folder, "red.png");
        // The PNG is written from an inline string, so the test needs no image file of its own.
        File.WriteAllBytes(image, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAUCAIAAABwJOjsAAAAI0lEQVR42u3NsQ0AAAjAoP7/tJ7hIAk7TZ1ILBaLxWKx+E+8ffodDqIehz0AAAAASUVORK5CYII="));
        string path = NewPath();
        Writer pdf = new Writer(path);
        pdf.Open();
        pdf.AddImage(image, Writer.PDFHorizAlign.CENTER, 50);
        pdf.Close();

        PdfReader reader = new PdfReader(path);
        PdfDictionary xobject = Resources(reader, 1, PdfName.Xobject).Single();
        Assert.Equal(PdfName.Image, xobject.Get(PdfName.Subtype));
        // The image keeps its stored width of 40. The scale of 50 shows only in the placement
        // matrix, where the width is drawn at 20, half of 40.
        Assert.Equal("40", xobject.Get(PdfName.Width).ToString());
        Assert.Contains("20 0 0 10 ", Content(reader, 1));
    }

    [Fact]
    public void MetaDataIsWrittenToInfoAndEmptyValuesAreSkipped()
    {
        string[] keys = { "Title", "Subject", "Keywords", "Author", "Creator" };
        foreach (bool empty in new[] { false, true })
        {
            // The second pass passes empty strings, which must leave those keys out of the Info
            // dictionary entirely.
            string[] values = keys.Select(key => empty ? "" : "The " + key).ToArray();
            string path = NewPath();
            Writer pdf = new Writer(path);
            pdf.AddMetaData(values[0], values[1], values[2], values[3], values[4]);
            pdf.Open();
            pdf.AddPhrase("text");
            pdf.Close();

            var info = new PdfReader(path).Info;
            foreach (string key in keys)
            {
                // A missing key reads as null, so one assert covers both passes.
                Assert.Equal(empty ? null : "The " + key, info.ContainsKey(key) ? info[key] : null);
            }
        }
    }
}
