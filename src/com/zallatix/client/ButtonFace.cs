/*
 * Builds 22x22 toolbar button images from a 16x16 tag image. The constructor reads the tag pixels
 * from a blob and turns white into the mask color. getPixels then allocates a new buttonPixels
 * array for each call and fills the background. It draws the tag at an inset and adds a raised or
 * sunken border, or regrays the image for the disabled state. The private drawing helpers all
 * write into that shared array, so they work only after getPixels has allocated it.
 */
using com.zallatix.blob;
using System.Windows.Forms;
namespace com.zallatix.client {

	public class ButtonFace {
		public const int PANEL_PIXEL = 0;  // panel background
		public const int UP_PIXEL = 0;
		public const int DOWN_PIXEL = -1;

		public const int FLAT_STATE = 0;
		public const int UP_STATE = 1;
		public const int DOWN_STATE = 2;
		public const int SELECTED_STATE = 3;
		public const int DISABLED_STATE = 4;
		public const int DISABLED_UP_STATE = 5;
		public const int STATE_COUNT = 6;

		public const int BUTTON_SIZE = 22;  // pixels square
		public const int BUTTON_LENGTH = BUTTON_SIZE * BUTTON_SIZE;

		public const int TAG_SIZE = 16;  // tag color pixels square
		public const int TAG_LENGTH = TAG_SIZE * TAG_SIZE;

		public const int TAG_MASK = -1;  // tag color pixels mask

		public const int PRELOAD_MASK = 0;  // initial tag mask
			
		/// <summary>
		/// These are 32-bit ARGB values cast to int, and all four have alpha 0xff.
		/// </summary>
		private const int WHITE_PIXEL = unchecked((int)0xffffffff);
		private const int GRAY_PIXEL = unchecked((int)0xff808080);
		private const int LIGHT_GRAY_PIXEL = unchecked((int)0xffc0c0c0);
		private const int BLACK_PIXEL = unchecked((int)0xff000000);

		/// <summary>
		/// Tag pixels equal to this value count as transparent, and draw skips them.
		/// </summary>
		private int maskRGB;
		private int[] tagPixels;  // tag color (TAG_SIZE * TAG_SIZE)
		private int[] buttonPixels;  // button face (BUTTON_SIZE * BUTTON_SIZE)

		public ButtonFace(Blob blob, int maskRGB) {
			this.maskRGB = maskRGB;
			tagPixels = new int[TAG_LENGTH];
			if (blob != null) {
				// Any read failure is swallowed. Pixels not yet read stay 0 and are painted unless
				// maskRGB is also 0.
				try {
					BlobInputStream s = blob.getInputStream();
					for (int j = 0; j < TAG_LENGTH; j++) {
						int pixel = s.readInt();
						// White in the tag image becomes the mask color, so it shows the button
						// background.
						if (pixel == WHITE_PIXEL) {
							pixel = maskRGB;
						}
						tagPixels[j] = pixel;
					}
				} catch (System.Exception) {
				}
			} else {
				for (int j = 0; j < TAG_LENGTH; j++) {
					tagPixels[j] = maskRGB;
				}
			}
		}

		private void fill(int pixel) {
			for (int j = 0; j < BUTTON_LENGTH; j++) {
				buttonPixels[j] = pixel;
			}
		}

		private void horizontalLine(int pixel, int y, int x1, int x2) {
			// The index is x + y * BUTTON_SIZE, and both x1 and x2 are inclusive.
			for (int j = x1 + y * BUTTON_SIZE; j <= x2 + y * BUTTON_SIZE; j++) {
				buttonPixels[j] = pixel;
			}
		}

		private void verticalLine(int pixel, int x, int y1, int y2) {
			// Adding BUTTON_SIZE moves down one row in the same column, from y1 to y2 inclusive.
			for (int j = x + y1 * BUTTON_SIZE; j <= x + y2 * BUTTON_SIZE; j += BUTTON_SIZE) {
				buttonPixels[j] = pixel;
			}
		}

		private void draw(int indent) {
			// Starts at column and row indent, because indent * 23 = indent * 22 + indent. For
			// example, indent 3 gives index 69, which is row 3, column 3.
			int j = indent * (BUTTON_SIZE + 1);
			for (int k = 0; k < TAG_LENGTH; k++) {
				int pixel = tagPixels[k];
				if (pixel != maskRGB) {
					buttonPixels[j] = pixel;
				}
				// Because TAG_SIZE is a power of two, k & 15 == 15 marks the last tag column.
				// Adding 22 - 16 + 1 = 7 wraps to the start column of the next row.
				if ((k & (TAG_SIZE - 1)) == TAG_SIZE - 1) {
					j += BUTTON_SIZE - TAG_SIZE + 1;
				} else {
					j++;
				}
			}
		}

		public int[] getPixels(int state) {
			// The array is new on each call. States that skip fill start as zeros, which equals
			// PANEL_PIXEL.
			buttonPixels = new int[BUTTON_LENGTH];
			switch (state) {
				case SELECTED_STATE:
					fill(WHITE_PIXEL);
					break;
				case UP_STATE:
					fill(PANEL_PIXEL);
					break;
			}
			// With 3 on each side, the 16-pixel tag fits 22 (3 + 16 + 3). Down and selected move
			// it one pixel right and down.
			int indent = 3;  // background sides
			switch (state) {
				case DOWN_STATE:
				case SELECTED_STATE:
					indent++;  // one more
					break;
			}
			draw(indent);
			switch (state) {
				// Raised border: white on the top and left, gray inside on the bottom and right,
				// black outside on the bottom and right.
				case UP_STATE:
				case DISABLED_UP_STATE:
					horizontalLine(WHITE_PIXEL, 0, 0, BUTTON_SIZE - 2);
					verticalLine(WHITE_PIXEL, 0, 0, BUTTON_SIZE - 2);
					horizontalLine(GRAY_PIXEL, BUTTON_SIZE - 2, 1, BUTTON_SIZE - 2);
					verticalLine(GRAY_PIXEL, BUTTON_SIZE - 2, 1, BUTTON_SIZE - 2);
					horizontalLine(BLACK_PIXEL, BUTTON_SIZE - 1, 0, BUTTON_SIZE - 1);
					verticalLine(BLACK_PIXEL, BUTTON_SIZE - 1, 0, BUTTON_SIZE - 1);
					break;
				case DOWN_STATE:
				// Sunken border: black on the outer top and left, light gray inside, and white on
				// the outer bottom and right.
				case SELECTED_STATE:
					horizontalLine(BLACK_PIXEL, 0, 0, BUTTON_SIZE - 1);
					verticalLine(BLACK_PIXEL, 0, 0, BUTTON_SIZE - 1);
					horizontalLine(LIGHT_GRAY_PIXEL, 1, 1, BUTTON_SIZE - 3);
					verticalLine(LIGHT_GRAY_PIXEL, 1, 1, BUTTON_SIZE - 3);
					horizontalLine(PANEL_PIXEL, BUTTON_SIZE - 2, 1, BUTTON_SIZE - 2);
					verticalLine(PANEL_PIXEL, BUTTON_SIZE - 2, 1, BUTTON_SIZE - 2);
					horizontalLine(WHITE_PIXEL, BUTTON_SIZE - 1, 0, BUTTON_SIZE - 1);
					verticalLine(WHITE_PIXEL, BUTTON_SIZE - 1, 0, BUTTON_SIZE - 1);
					break;
				case DISABLED_STATE:
					// White first becomes panel, then every non-panel pixel turns gray. A panel
					// pixel whose up-left neighbour (j - 23), already visited, is gray turns
					// white.
					for (int j = 0; j < BUTTON_LENGTH; j++) {
						if (buttonPixels[j] == WHITE_PIXEL) {
							buttonPixels[j] = PANEL_PIXEL;
						}
						if (buttonPixels[j] != PANEL_PIXEL) {
							buttonPixels[j] = GRAY_PIXEL;
						} else if (j >= BUTTON_SIZE + 1 && buttonPixels[j - BUTTON_SIZE - 1] == GRAY_PIXEL) {
							buttonPixels[j] = WHITE_PIXEL;
						}
					}
					break;
			}
			return buttonPixels;
		}
	}

}
