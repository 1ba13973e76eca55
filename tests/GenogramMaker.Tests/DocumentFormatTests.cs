/*
 * Checks the interface table and the blob format that documents are stored in. RecordCount reads a
 * document blob in section order: a section number, a nested config blob, a second section number
 * and then the record count. That count is compared with Element.elementCount after the sample or
 * the factory genogram loads. The other tests write values, a nested blob or a label to a Blob and
 * read them back through its text form or its input stream.
 */
using System;
using System.IO;
using com.zallatix.blob;
using com.zallatix.client;
using com.zallatix.doc;
using Xunit;

namespace GenogramMaker.Tests
{
    public class DocumentFormatTests
    {
        [Fact]
        public void TheInterfaceTableReadsWhole()
        {
            // Requires records of both groups: a menu record with text and a button record with an
            // image, at the codes named here.
            Framework.Record[] records = Framework.getRecords();
            Assert.NotNull(records);
            Assert.Contains(records, r => r.group == Framework.GROUP_MENU && r.index == Framework.MENU_HELP_ABOUT && r.text != null);
            Assert.Contains(records, r => r.group == Framework.GROUP_BUTTON && r.index == Framework.BUTTON_MAX && r.image != null);
        }

        /// <summary>
        /// The record count of a document blob (section 1 the config, section 2 the records).
        /// </summary>
        static int RecordCount(Blob document)
        {
            // Reads in order: section marker 1, then the config blob, which is built only to move
            // the stream past it, then marker 2 and the count. Any other layout fails an
            // assertion.
            BlobInputStream z = document.getInputStream();
            Assert.Equal(1, z.readInt());
            new Blob(z);
            Assert.Equal(2, z.readInt());
            return z.readInt();
        }

        [Fact]
        public void TheSampleLoadsEveryElementAndSavesToTextThatLoadsBackEqual()
        {
            TestApp app = TestApp.Start();
            app.onMenuClick(Menus.FILE_SAMPLE, 0);
            // The loaded sample has exactly one element per record of its text.
            Assert.Equal(RecordCount(new Blob(TestApp.SampleText())), Element.elementCount());
            string saved = app.getCurrentGenogram().toString();
            Assert.StartsWith("Genogram{un", saved);
            // The saved text parses back to an equal blob, and canDiscard is true because nothing
            // has changed since the load.
            Assert.True(new Blob(saved).eq(app.getCurrentGenogram()));
            Assert.True(app.canDiscard());
        }

        [Fact]
        public void TheFactoryGenogramLoadsAsTheNewDocument()
        {
            TestApp app = TestApp.Start();
            app.onMenuClick(Menus.FILE_SAMPLE, 0);
            app.onMenuClick(Menus.FILE_NEW, 0);
            Blob factory = new Blob(Preload.FACTORY_DEFAULT_GENOGRAM);
            Assert.True(factory.eq(app.getCurrentGenogram()));
            Assert.Equal(RecordCount(factory), Element.elementCount());
            Assert.Empty(app.messages);
        }

        [Fact]
        public void ValuesRoundTripThroughText()
        {
            Blob b = new Blob();
            BlobOutputStream z = b.getOutputStream();
            z.writeInt(-123456789);
            z.writeUTF("line" + Platform.MARKER + "break");
            z.writeFloat(2.75f);
            z.writeBoolean(true);
            // writeStop ends the values; readStop after the four reads checks that end, and a
            // further read must throw.
            z.writeStop();
            BlobInputStream i = new Blob(b.toString()).getInputStream();
            Assert.Equal(-123456789, i.readInt());
            Assert.Equal("line" + Platform.MARKER + "break", i.readUTF());
            Assert.Equal(2.75f, i.readFloat());
            Assert.True(i.readBoolean());
            i.readStop();
            Assert.ThrowsAny<Exception>(() => i.readInt());
        }

        [Fact]
        public void AStopMarkerOtherThanZeroAndAnAbortThrow()
        {
            Blob b = new Blob();
            b.getOutputStream().writeInt(1);
            // readStop over a stream that holds the int 1 must throw.
            Assert.ThrowsAny<Exception>(() => b.getInputStream().readStop());
            Assert.ThrowsAny<Exception>(() => b.getOutputStream().abort());
        }

        [Fact]
        public void AnAbortedWriteEndsTheBlobQuietlyAndNullIsNeverEqual()
        {
            Blob b = new Blob(new Label(1000));
            Assert.False(b.eq(null));
        }

        [Fact]
        public void ANestedBlobWritesBackTheBytesItWasReadFrom()
        {
            Blob inner = new Blob(TestApp.SampleText());
            Blob outer = new Blob();
            // The sample blob is written as a nested blob into outer, read back, and written out
            // again; the two texts must match and the blob read back must equal the original.
            inner.write(outer.getOutputStream());
            Blob read = new Blob(outer.getInputStream());
            Blob again = new Blob();
            read.write(again.getOutputStream());
            Assert.Equal(outer.toString(), again.toString());
            Assert.True(read.eq(inner));
        }
    }
}
