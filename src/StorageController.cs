/*
 * Stores the current page as a single int in a file under Application.persistentDataPath and reads
 * it back. It falls back to page 1 when the file is missing, too short or out of range.
 */
using UnityEngine;
using System.IO;

public class StorageController
{
    public static void savePage(int page)
    {
        // File.Create overwrites any existing file, so only the latest page is kept, and disposing
        // the writer closes the stream.
        FileStream file = File.Create(Application.persistentDataPath + Properties.STORAGE_PAGE_PATH);
        using (BinaryWriter writer = new BinaryWriter(file))
        {
            writer.Write(page);
        }
    }

    public static int loadPage()
    {
        int num = 1;
        if (File.Exists(Application.persistentDataPath + Properties.STORAGE_PAGE_PATH))
        {
            FileStream file = File.Open(Application.persistentDataPath + Properties.STORAGE_PAGE_PATH, FileMode.Open);
            using (BinaryReader reader = new BinaryReader(file))
            {
                // Guards against a truncated file, since ReadInt32 throws when fewer than four
                // bytes remain.
                if (file.Length >= sizeof(int))
                {
                    int stored = reader.ReadInt32();
                    // A stored 0 or 60 is rejected and page 1 is returned, while a stored 12 is
                    // returned as it is.
                    if (stored >= 1 && stored <= Properties.TOTAL_PAGES)
                    {
                        num = stored;
                    }
                }
            }
        }
        return num;
    }



}
