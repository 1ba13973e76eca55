using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using com.zallatix.client;

namespace GenogramMaker
{
/// <summary>
/// Page setup and multi-page printing of the whole document or only the selection.
/// </summary>
public class Printer
{
	/// <summary>
	/// PageSettings sizes and margins are in hundredths of an inch and GraphicsUnit.Document is
	/// 1/300 inch, so multiplying by 3 converts; 850 wide minus 100+100 margins gives 650, i.e.
	/// 1950 units.
	/// </summary>
	private const int SCALE = 3;

	private PrintDocument printDoc;
	private PageSettings pageSettings = new PageSettings();
	private PrinterSettings printerSettings = new PrinterSettings();
	private int pageCount, page;
	private com.zallatix.client.Rectangle range;
	private bool selectionOnly;

	public Printer()
	{
		setPageSize();
	}

	public void setup()
	{
		PageSetupDialog psd = new PageSetupDialog();
		psd.PageSettings = pageSettings;
		psd.PrinterSettings = printerSettings;
		psd.AllowOrientation = true;
		psd.AllowMargins = true;
		psd.ShowDialog();
		// Runs whether the dialog was accepted or cancelled.
		setPageSize();
	}

	private void setPageSize()
	{
		int w = pageSettings.PaperSize.Width
			  - pageSettings.Margins.Left
			  - pageSettings.Margins.Right;
		int h = pageSettings.PaperSize.Height
			  - pageSettings.Margins.Top
			  - pageSettings.Margins.Bottom;
		// PaperSize is portrait, so landscape swaps width and height.
		if (pageSettings.Landscape)
		{
			int t = w; w = h; h = t;
		}
		com.zallatix.client.App.app.setPrintPageSize(SCALE*w, SCALE*h, SCALE);
	}

	private void createPrintDoc()
	{
		printDoc = new PrintDocument();
		// Every job prints with the page settings that the layout uses.
		printDoc.PrinterSettings = printerSettings;
		printDoc.DefaultPageSettings = pageSettings;
		printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
	}

	public void print(bool isSelection)
	{
		createPrintDoc();
		printDoc.DefaultPageSettings = pageSettings;

		PrintDialog pd = new PrintDialog();
		pd.Document = printDoc;
		pd.PrinterSettings = printerSettings;
		pd.AllowPrintToFile = false;
		pd.AllowSomePages = false;
		pd.AllowSelection = isSelection;
		// Only preselects the range, Selection or all pages, as the settings keep the last job's;
		// the range finally chosen in the dialog decides what is printed.
		pd.PrinterSettings.PrintRange = isSelection ? PrintRange.Selection : PrintRange.AllPages;
		bool ok = pd.ShowDialog() == DialogResult.OK;
		if (!ok)
		{
			// Cancelled: the document is dropped and nothing is printed.
			printDoc = null;
			return;
		}
		printerSettings = pd.PrinterSettings;
		printDoc.PrinterSettings = printerSettings;
		quick(pd.PrinterSettings.PrintRange == PrintRange.Selection);
	}

	public void quick(bool isSelection)
	{
		if (printDoc == null) createPrintDoc();
		if (isSelection)
			range = com.zallatix.client.App.app.getZoomedSelectedRange();
		else
			range = com.zallatix.client.App.app.getZoomedDocumentRange();
		pageCount = com.zallatix.client.App.app.getPageCount(range);
		// Pages count from 1; range, pageCount and page are set fresh for each job.
		page = 1;
		selectionOnly = isSelection;
		printDoc.Print();
		// Cleared so the next job starts with a new document.
		printDoc = null;
	}

	private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
	{
		System.Drawing.Graphics g = e.Graphics;
		// Units of 1/300 inch as points scaled by 72/300: under GraphicsUnit.Document, Mono's
		// printer graphics drew text about 4 times too large and at the wrong place. Mono hands
		// every page the same graphics, with the last page's transform, so it is reset first.
		g.ResetTransform();
		g.PageUnit = GraphicsUnit.Point;
		g.ScaleTransform(72f / 300, 72f / 300);

		int x = SCALE*pageSettings.Margins.Left;
		int y = SCALE*pageSettings.Margins.Top;
		int w = SCALE*(pageSettings.PaperSize.Width
					 - pageSettings.Margins.Left
					 - pageSettings.Margins.Right);
		int h = SCALE*(pageSettings.PaperSize.Height
					 - pageSettings.Margins.Top
					 - pageSettings.Margins.Bottom);
		if (pageSettings.Landscape)
		{
			// Landscape swaps the left and top margins along with width and height.
			int t = x; x = y; y = t;
			t = w; w = h; h = t;
		}
		// Clips to the printable area and moves the origin to its top-left corner.
		using (System.Drawing.Region clip = new System.Drawing.Region(new System.Drawing.Rectangle(x, y, w, h))) g.Clip = clip;
		g.TranslateTransform(x, y);
		CsGraphics cs = new CsGraphics(g, false);
		com.zallatix.client.App.app.printPage(range,
			selectionOnly, cs, page);
		// Printing stops after page pageCount; with a pageCount of 0 or 1 a single page is still
		// printed.
		e.HasMorePages = (page < pageCount);
		page++;
	}
}
}
