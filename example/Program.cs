/*
 * Builds a two-page report from the command line, writing to the path in args[0] and placing the
 * image file named in args[1]. Header, footer, metadata and the first page layout go to the Writer
 * before Open(). Content is then added in order, each piece in whatever font was last set.
 * SetNextPageLayout followed by NewPage starts the second page, and Close() finishes the file,
 * whose path is printed.
 */
using System;

/// <summary>
/// Writes a two page PDF with the Writer: dotnet run --project example -- OUT.pdf IMAGE.png
/// </summary>
public class Program
{
    public static void Main(string[] args)
    {
        Writer pdf = new Writer(args[0]);

        // header/footer and metadata must be set before Open()
        pdf.AddSimpleHeaderFooter("Example Report", "Left header", "Right header", "Example Report");
        pdf.AddMetaData("Example Report", "Writer example", "pdf, example", "Writer", "example");
        pdf.SetNextPageLayout(Writer.PDFPageSize.A4, true);
        pdf.Open();

        // The low three bytes of the colour are red, green and blue, so 0x000080 gives
        // half-intensity blue.
        pdf.SetFont(Writer.PDFFont.TIMES_ROMAN, 18, Writer.PDFFontStyle.BOLD, 0xFF000080);
        pdf.AddParagraph("Example Report", Writer.PDFHorizAlign.CENTER);
        pdf.SetFont(Writer.PDFFont.HELVETICA, 10, Writer.PDFFontStyle.NORMAL, 0xFF000000);
        pdf.AddPhrase("A phrase in Helvetica. ");
        pdf.SetFont(Writer.PDFFont.COURIER, 10, Writer.PDFFontStyle.ITALIC, 0xFF800000);
        pdf.AddParagraph("A paragraph in Courier italic.", Writer.PDFHorizAlign.LEFT);

        pdf.SetFont(Writer.PDFFont.HELVETICA, 10, Writer.PDFFontStyle.NORMAL, 0xFF000000);
        string[,] data = { { "Apples", "3" }, { "Pears", "5" }, { "Plums", "7" } };
        // The second true asks for the 0xFFDDDDFF fill on alternate data rows only, rather than on
        // every row.
        pdf.AddSimpleTable(new string[] { "Fruit", "Count" }, new float[] { 3f, 1f }, data, true, 0xFFDDDDFF, true, Writer.PDFHorizAlign.LEFT, Writer.PDFVertAlign.MIDDLE, 18, 1);

        pdf.AddImage(args[1], Writer.PDFHorizAlign.CENTER, 100);

        // With false the next A4 page is landscape, and the layout takes effect only at the
        // following NewPage().
        pdf.SetNextPageLayout(Writer.PDFPageSize.A4, false);
        pdf.NewPage();
        pdf.AddParagraph("The second page, in landscape.", Writer.PDFHorizAlign.LEFT);
        pdf.Close();

        Console.WriteLine(pdf.pdfFilePath);
    }
}
