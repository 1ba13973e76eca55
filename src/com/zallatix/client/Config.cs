/*
 * Holds per-document tag images and tables, indexed by code starting at 1, and serializes them to
 * a blob. TABLE_NAMES is static and filled once by init from records of the table group. An
 * instance starts with an empty Table in each slot and no tags. Reading from a blob then replaces
 * only the entries present in the stream.
 */
using com.zallatix.blob;
using static com.zallatix.client.Framework;
namespace com.zallatix.client {
	public class Config: Blobable {
		public const int TABLE_DEFAULT = 2;

		const int TAG_ID = 1;
		const int TABLE_ID = 2;

		const int TABLE_GROUP = GROUP_TABLE;
		const int LAST_TAG_CODE = 16;
		const int LAST_TABLE_CODE = TABLE_MAX;

		/// <summary>
		/// Slot index comes from each record, and entries without text stay null.
		/// </summary>
		public static string[] TABLE_NAMES = new string[LAST_TABLE_CODE + 1];

		public static void init(Record[] records) {
			for (int j = 0; j < records.Length; j++) {
				Record r = records[j];
				if (r.group == TABLE_GROUP && r.text != null) {
					TABLE_NAMES[r.index] = r.text;
				}
			}
		}

		public TagImage[] tags = new TagImage[LAST_TAG_CODE + 1];
		public Table[] tables = new Table[LAST_TABLE_CODE + 1];

		public Config() {
			// Slot 0 is never filled; both write loops and the constructor start at 1.
			for (int j = 1; j <= LAST_TABLE_CODE; j++) {
				tables[j] = new Table ();
			}
		}

		public Config(Blob b) : this() {
			// Tables absent from the stream keep the empty instances made by this().
			read(b.getInputStream());
		}

		/// <summary>
		/// Stream is a sequence of (id, index, payload) entries ended by writeStop; read stops on the
		/// stop marker in place of an id. Null tags and empty tables are left out.
		/// </summary>
		public void write(BlobOutputStream z) {
			for (int j = 1; j <= LAST_TAG_CODE; j++) {
				TagImage tag = tags[j];
				if (tag != null) {
					z.writeInt(TAG_ID);
					z.writeInt(j);
					tag.write(z);
				}
			}
			for (int j = 1; j <= LAST_TABLE_CODE; j++) {
				Table table = tables[j];
				if (!table.isEmpty()) {
					z.writeInt(TABLE_ID);
					z.writeInt(j);
					table.write(z);
				}
			}
			z.writeStop();
		}

		public void read(BlobInputStream z) {
			for (;;) {
				switch (z.readInt()) {
					case TAG_ID:
						// The slot index is read straight from the stream and used as given.
						int tag = z.readInt();
						tags[tag] = new TagImage(z);
						break;
					case TABLE_ID:
						int table = z.readInt();
						tables[table] = new Table (z);
						break;
					// The stop marker written by writeStop ends the entry loop.
					case (int) Blobable.BlobMarkers.STOP_MARKER:
						return;
					default:
						z.abort();  // not reached
						break;
				}
			}
		}

	}

}
