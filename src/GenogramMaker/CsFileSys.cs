/*
 * Wraps file reading, file writing and the open and save dialogs. load and save turn any failure
 * into a plain Exception naming the file. The dialogs return the chosen path with forward slashes
 * replaced by FILE_SEPARATOR, or null.
 */
namespace GenogramMaker {

using System;
using System.IO;
using System.Windows.Forms;

public class CsFileSys {

	public static bool exists ( string filename ) {
		return File.Exists( filename );
	}

	public static string load ( string filename ) {
		try {
			using ( StreamReader reader = new StreamReader( filename ) ) {
				string s = reader.ReadToEnd();
				reader.Close();
				return s;
			}
		}
		catch ( Exception ) {
			// Only this message survives; the cause's type and details are dropped.
			throw new Exception( "Unable to read file:  " + filename );
		}
	}

	public static void save ( string filename, string contents ) {
		try {
			// This StreamWriter constructor creates the file or overwrites it, writing UTF-8.
			using ( StreamWriter writer = new StreamWriter( filename ) ) {
				writer.Write( contents );
				writer.Close();
			}
		}
		catch ( Exception ) {
			throw new Exception( "Unable to write file:  " + filename );
		}
	}

	public static string getLoadFilename ( string s ) {
		return run( new OpenFileDialog(), s );
	}

	public static string getSaveFilename ( string s ) {
		return run( new SaveFileDialog(), s );
	}

	private static string run ( FileDialog d, string s ) {
		d.DefaultExt = "ggm";
		// A name ending in the separator is taken as a folder to open in, such as the document
		// folder Main prepares. Anything else pre-fills the file name.
		if ( s[s.Length - 1] == com.zallatix.client.App.FILE_SEPARATOR ) {
			d.InitialDirectory = s;
		} else {
			d.FileName = s;
		}
		DialogResult dr = d.ShowDialog();
		if ( dr == DialogResult.OK ) {
			// App works with backslash paths; MONO_IOMAP lets them reach the files.
			return d.FileName.Replace( '/', com.zallatix.client.App.FILE_SEPARATOR );
		} else {
			// Cancel or any other result gives null.
			return null;
		}
	}
}
}
