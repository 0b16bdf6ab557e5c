using System;
using System.IO;

using iTextSharp.text;
using iTextSharp.text.pdf;
using Color = iTextSharp.text.BaseColor;

namespace PDF_Tests
{
    public class SimpleHeaderFooter : PdfPageEventHelper
    {
        /// <summary>
        /// Assigned in OnOpenDocument; the page handlers rely on it having run first.
        /// </summary>
        private PdfContentByte cb;
        private PdfTemplate template;
        private BaseFont bf;

        private DateTime PrintTime = DateTime.Now;
        private iTextSharp.text.Font hf;

        #region Properties

        private string _HeaderTitle;
        private string _FooterTitle;

        private string _HeaderLeft;
        private string _HeaderRight;

        /// <summary>
        /// This is the content that will be added to the center of the table at the "header" location of each page
        /// </summary>
        public string HeaderTitle
        {
            get
            {
                return _HeaderTitle;
            }
            set
            {
                _HeaderTitle = value;
            }
        }

        /// <summary>
        /// This is the content that will be added to the center of the table at the "footer" location of each page
        /// </summary>
        public string FooterTitle
        {
            get
            {
                return _FooterTitle;
            }
            set
            {
                _FooterTitle = value;
            }
        }

        /// <summary>
        /// This is the content that will go into the upper/left-hand side of the table of each page
        /// </summary>
        public string HeaderLeft
        {
            get
            {
                return _HeaderLeft;
            }
            set
            {
                _HeaderLeft = value;
            }
        }

        /// <summary>
        /// This is the content that will go into the upper/right-hand side of the table of each page
        /// </summary>
        public string HeaderRight
        {
            get
            {
                return _HeaderRight;
            }
            set
            {
                _HeaderRight = value;
            }
        }

        #endregion

        /// <summary>
        /// Define the template, fonts and colours
        /// </summary>
        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            try
            {
                // Taken once per document, so every page shows the same timestamp.
                PrintTime = DateTime.Now;
                bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                hf = FontFactory.GetFont("HELVETICA", BaseFont.CP1252, false, 8f, iTextSharp.text.Font.NORMAL, new Color(100, 100, 100));
                cb = writer.DirectContent;
                // This placeholder holds the total page count, which is unknown until the document
                // closes. Every footer draws it now and OnCloseDocument fills it in. 50 points
                // must be wide enough for the digits.
                template = cb.CreateTemplate(50, 50);
            }
            catch (DocumentException de)
            {
                throw new DocumentException(de.ToString());
            }
            catch (System.IO.IOException ioe)
            {
                throw new System.IO.IOException(ioe.ToString());
            }
        }

        /// <summary>
        /// At the start of a new page, add the header (top-line with both title and left/right-justified/aligned content).
        /// </summary>
        public override void OnStartPage(PdfWriter writer, Document document)
        {
            base.OnStartPage(writer, document);
            iTextSharp.text.Rectangle pageSize = document.PageSize;

            // set the title text
            if (HeaderLeft + HeaderTitle + HeaderRight != string.Empty)
            {
                cb.SetRgbColorFill(100, 100, 100);
                cb.BeginText();
                cb.SetFontAndSize(bf, 8);

                cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, HeaderTitle ?? string.Empty, pageSize.Width / 2, pageSize.GetTop(30), 0);
                cb.EndText();


                PdfPTable table = new PdfPTable(2);
                table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                // The 80 points are the 40-point margins on each side, matching GetLeft(40) below.
                // WriteSelectedRows needs this absolute width set first.
                table.TotalWidth = pageSize.Width - 80;
                table.SetWidthPercentage(new float[] { 50f, 50f }, pageSize);

                // left
                PdfPCell cell = new PdfPCell(new Phrase(8, HeaderLeft, hf));

                cell.Padding = 0;
                cell.PaddingBottom = 8;
                cell.BorderWidth = 0;
                table.AddCell(cell);

                // right
                cell = new PdfPCell(new Phrase(8, HeaderRight, hf));
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.Padding = 0;
                cell.PaddingBottom = 8;
                cell.BorderWidth = 0;
                table.AddCell(cell);

                cb.SetRgbColorFill(0, 0, 0);
                table.WriteSelectedRows(0, -1, pageSize.GetLeft(40), pageSize.GetTop(30), cb);
            }
        }

        /// <summary>
        /// At the end of each page add the page number and the print-time and document title (footer)
        /// </summary>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);
            int pageN = writer.PageNumber;
            String text = "Page " + pageN + " of ";

            // The width uses the same font and size as the footer text. That way the placeholder
            // lands right after "Page 3 of " on every page.
            float len = bf.GetWidthPoint(text, 8);
            iTextSharp.text.Rectangle pageSize = document.PageSize;
            cb.SetRgbColorFill(100, 100, 100);

            cb.BeginText();
            cb.SetFontAndSize(bf, 8);
            cb.SetTextMatrix(pageSize.GetLeft(40), pageSize.GetBottom(22));
            cb.ShowText(text);
            cb.EndText();
            cb.AddTemplate(template, pageSize.GetLeft(40) + len, pageSize.GetBottom(22));

            // lower title
            cb.BeginText();
            cb.SetFontAndSize(bf, 8);
            cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, FooterTitle ?? string.Empty, pageSize.Width / 2, pageSize.GetBottom(30), 0);
            cb.EndText();

            // footer - printed on
            cb.BeginText();
            cb.SetFontAndSize(bf, 8);
            // Right-aligned on the same 22-point baseline as the page count on the left.
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, "Created On " + PrintTime.ToString(), pageSize.GetRight(40), pageSize.GetBottom(22), 0);
            cb.EndText();
        }

        /// <summary>
        /// When the document is closed, write the total page count into the footer template.
        /// </summary>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);
            template.BeginText();
            template.SetFontAndSize(bf, 8);
            // Origin of the template itself, which each footer already placed at the end of "Page
            // N of ".
            template.SetTextMatrix(0, 0);
            // By the time the document closes, the writer's page number is one past the last page
            // written. A 5-page document reads 6 here, so the placeholder shows 5.
            template.ShowText("" + (writer.PageNumber - 1));
            template.EndText();
        }
    }
}
