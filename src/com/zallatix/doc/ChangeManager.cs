/*
 * Static store of the current genogram blob, the configuration blob and the undo history of Backup
 * snapshots. mark takes a snapshot after a change, skips it when nothing differs, drops redo
 * steps, and trims the oldest entries past MAX_UNDO. undo and redo step versionIndex and restore
 * that snapshot, ignoring any exception from restore. load clears the history without adding an
 * entry, so nothing is undoable until mark runs. restoreEditState applies the last restored
 * snapshot's focus once.
 */
using com.zallatix.blob;
using GenogramMaker;
using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc
{
    /// <summary>
    /// Keeps the undo history: history holds at most MAX_UNDO + 1 backups, and versionIndex counts
    /// every version ever marked, so a version's slot in history is versionIndex - baseIndex.
    /// </summary>
    public abstract class ChangeManager
    {
        private const int MAX_UNDO = 50;

        /// <summary>
        /// -1 means no version has been marked, which makes canUndo and canRedo false.
        /// </summary>
        private static int versionIndex = -1;
        private static int baseIndex = 0;
        private static GVector history = new GVector();
        private static Blob config;
        private static Blob genogram;
        private static Backup currentBackup;

        private ChangeManager()
        {
        }

        private static void reset()
        {
            versionIndex = -1;
            baseIndex = 0;
            history = new GVector();
        }

        public static void load(Blob newGenogram)
        {
            reset();
            genogram = newGenogram;
            currentBackup = new Backup(genogram);
            currentBackup.restore();
            config = currentBackup.getConfig();
        }

        public static void undo()
        {
            versionIndex--;
            // The slot is versionIndex - baseIndex; callers check canUndo first, as no bounds
            // check is made here.
            currentBackup = (Backup)history.elementAt(versionIndex - baseIndex);
            try 
            {
                currentBackup.restore();
            }
            catch (System.Exception) 
            {}
            // The genogram blob is rebuilt from the restored backup so getCurrentGenogram matches
            // it.
            genogram = new Blob(currentBackup);
            config = currentBackup.getConfig();
        }

        public static void redo()
        {
            versionIndex++;
            currentBackup = (Backup)history.elementAt(versionIndex - baseIndex);
            try
            {
                currentBackup.restore();
            }
            catch (System.Exception)
            {}
            genogram = new Blob(currentBackup);
            config = currentBackup.getConfig();
        }

        public static bool canUndo()
        {
            return (versionIndex > baseIndex);
        }

        public static bool canRedo()
        {
            // e.g. baseIndex 3 and 5 entries hold versions 3 to 7, so redo is possible while
            // versionIndex is below 7.
            return (versionIndex < baseIndex + history.size() - 1);
        }

        public static Blob getCurrentGenogram()
        {
            return genogram;
        }

        public static bool setConfig(Blob config)
        {
            // An unchanged configuration returns true without marking a version.
            if (config.eq(ChangeManager.config)) 
            {
                return true;
            }
            // When elements hold content tied to the configuration, the user is asked; answering
            // NO returns false and changes nothing.
            if (Element.hasConfigSpecificContent() &&
                    App.app.doPopupMessage(
                    "The current genogram diagram contains tags and fields, " +
                    "which will be lost, when its options are modified.",
                    Message.YES_NO) == Message.NO)
            {
                return false;
            }
            Element.removeConfigSpecificContent();
            ChangeManager.config = config;
            mark();
            return true;
        }

        public static void restoreConfig(Blob config)
        {
            if (config != null && config.eq(ChangeManager.config))
            {
                return;
            }
            ChangeManager.config = config;
            App.app.onConfigChange();
            App.app.showRecordView(RecordView.FIGURE);
        }

        public static Blob getCurrentConfig()
        {
            return config;
        }

        public static void mark()
        {
            Backup newBackup = new Backup();
            if (versionIndex >= baseIndex)
            {
                Backup oldBackup = (Backup)history.elementAt(versionIndex - baseIndex);
                // A snapshot equal to the current version is not stored.
                if (oldBackup.eq(newBackup))
                {
                    return;
                }
            }
            // Cutting history just after the current version drops any redo steps.
            history.setSize(++versionIndex - baseIndex);
            // e.g. with baseIndex 0, versionIndex 5 and 8 entries, setSize(6) drops slots 6 and 7,
            // and the new backup becomes slot 6 with versionIndex 6.
            history.addElement(newBackup);
            // Once the current slot passes 50, the oldest entry is dropped and baseIndex moves up,
            // keeping 51 entries.
            if (versionIndex - baseIndex > MAX_UNDO)
            {
                baseIndex++;
                history.removeElementAt(0);
            }
            genogram = new Blob(newBackup);
        }
        
        public static void restoreEditState()
        {
            if (currentBackup != null)
            {
                currentBackup.restoreEditState();
                // Cleared so the edit state is applied only once per restored backup.
                currentBackup = null;
            }
        }        
    }
}
