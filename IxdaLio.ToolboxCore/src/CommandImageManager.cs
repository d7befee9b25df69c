/*
 * Keeps one process-wide 16x16 image list shared by all command owners, and a map from command
 * names to indexes in that list. An owner appends its images with MergeImageList, which returns
 * the first index of the appended block and records that block under the owner. The caller adds
 * that offset to its own image indexes and registers command names with RegisterCommandImage, and
 * GetCommandImageID looks the names up later. Clear releases an owner's blocks by swapping in a
 * shared placeholder rather than removing entries, so indexes held by other owners stay valid.
 * Once the last owner is cleared, the list and the map are both emptied.
 */
namespace IxdaLio.ToolboxCore
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// All members are static and the instance constructor is private, so the class is used only
    /// through its static methods.
    /// </summary>
    [Description("Command Image Manager class.")]
    [ToolboxItem(false)]
    public class CommandImageManager
    {
        #region Private Members
        /// <summary>
        /// Read and written only under a lock on itself, and reset only when the last recorded
        /// owner is cleared.
        /// </summary>
        [Description("The command image dictionary to provide command name to image ID mapping.")]
        private static CommandImageDictionary commandImageDictionary = null;

        /// <summary>
        /// Images are never removed one at a time. A released slot is overwritten in place, so
        /// every index handed out keeps pointing at the same slot.
        /// </summary>
        [Description("The image list for all the command images in the system.")]
        private static SimpleImageList commandImageList = null;

        /// <summary>
        /// Maps each owner to an ArrayList of Size values, where Width is the first index of a
        /// merged range and Height is its count.
        /// </summary>
        [Description("The image list for all the command images in the system.")]
        private static System.Collections.Hashtable mergedListOwners = null;

        /// <summary>
        /// Created once for the whole type at the same 16x16 size as the list.
        /// </summary>
        [Description("The image list for all the command images in the system.")]
        private static Bitmap placeholder = new Bitmap(16, 16); // A place holder to replace images from the commandImageList if client doesn't do the proper cleanup.
        #endregion Private Members

        #region Public Members
        /// <summary>
        /// Returns the shared list itself, so offsets from MergeImageList and IDs from
        /// GetCommandImageID index straight into it.
        /// </summary>
        [Description("The command image list for use in UI.")]
        public static SimpleImageList CommandImageList
        {
            get
            {
                return CommandImageManager.commandImageList;
            }
        }
        #endregion Public Members

        #region Private Constructor
        [Description("Constructor.")]
        private CommandImageManager()
        {
        }

        /// <summary>
        /// Runs once before the type is first used, so every static method finds all three
        /// collections already created.
        /// </summary>
        [Description("Constructor.")]
        static CommandImageManager()
        {
            CommandImageManager.mergedListOwners = new System.Collections.Hashtable();
            CommandImageManager.commandImageList = new SimpleImageList(16, 16);
            CommandImageManager.commandImageDictionary = new CommandImageDictionary();
        }
        #endregion Private Constructor

        #region Public Methods
        /// <summary>
        /// An owner that never merged, or that has already been cleared, is ignored. A null owner
        /// throws.
        /// </summary>
        [Description("Clears all data collected for commands managed by this class for given command owner.")]
        public static void Clear(object owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // The owner table stays locked for the whole release, so no merge can add a range for
            // this owner partway through.
            lock (CommandImageManager.mergedListOwners)
            {
                if (CommandImageManager.mergedListOwners.Contains(owner) == true)
                {
                    // Each Size is one range merged by this owner; an empty range, e.g. Width 5
                    // and Height 0, gives limit 4 and the loop does nothing.
                    foreach (Size info in CommandImageManager.mergedListOwners[owner] as System.Collections.ArrayList)
                    {
                        // For a range stored as Size(10, 3), index is 10 and limit is 12, so slots
                        // 10, 11 and 12 are released.
                        int index = info.Width;
                        int limit = index + info.Height - 1;

                        // Locks are taken in the same order as in the private MergeImageList: the
                        // owner table first, then the image list.
                        lock (CommandImageManager.commandImageList)
                        {
                            for (int position = index; position <= limit; position++)
                            {
                                // The slot is replaced before the old image is disposed, so the
                                // list never holds a disposed image.
                                Image image = CommandImageManager.commandImageList.Images[position];
                                CommandImageManager.commandImageList.Images[position] = CommandImageManager.placeholder;
                                // The placeholder is never disposed, since it can fill many slots
                                // at once.
                                if (image != null && image != CommandImageManager.placeholder)
                                {
                                    image.Dispose();
                                }
                            }
                        }
                    }

                    // Once the owner is removed, a second Clear for it does nothing.
                    CommandImageManager.mergedListOwners.Remove(owner);

                    // When no owner is left, every index is dead, so the list and the command map
                    // are emptied together.
                    if (CommandImageManager.mergedListOwners.Count == 0)
                    {
                        lock (CommandImageManager.commandImageList)
                        {
                            // After this, indexes returned earlier refer to no slot, and the next
                            // merge starts again at index 0.
                            CommandImageManager.commandImageList.Images.Clear();
                        }

                        lock (CommandImageManager.commandImageDictionary)
                        {
                            CommandImageManager.commandImageDictionary.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last ID that RegisterCommandImage stored for the name.
        /// </summary>
        [Description("Gets the command image ID for the given command name.")]
        public static int GetCommandImageID(string command)
        {
            lock (CommandImageManager.commandImageDictionary)
            {
                // Returns -1 for an unregistered command instead of throwing.
                if (CommandImageManager.commandImageDictionary.Contains(command) == false)
                {
                    return -1;
                }

                return CommandImageManager.commandImageDictionary[command];
            }
        }

        /// <summary>
        /// Marked obsolete with error set to false, so existing calls still compile, but with a
        /// warning.
        /// </summary>
        [Obsolete("The version of MergeImageList method that accepts single parameter is no longer supported. Use new version which along with image list accepts a reference to object that owns the commands that will be managed by CommandImageManager. It is necessary to do so due to the fact that old version of MergeImageList method resulted in memory leak (merged image list was never disposed). New version of the method coupled with CommandImageManager.Clear method which should be called at the time of command owner disposal resolves this problem.", false)]
        public static int MergeImageList(SimpleImageList imageList)
        {
            // Appends without recording an owner, so Clear can never release these images.
            lock (CommandImageManager.commandImageList)
            {
                // The count before appending is the first new index. With 5 images present and 3
                // merged, it returns 5 and the new images occupy indexes 5 to 7.
                int index = CommandImageManager.commandImageList.Images.Count;
                foreach (Image image in imageList.Images)
                {
                    CommandImageManager.commandImageList.Images.Add(image);
                }

                return index;
            }
        }

        /// <summary>
        /// Checks its arguments, then passes the images as a plain collection to the shared private
        /// overload.
        /// </summary>
        [Description("Merges an image list into the command image list.")]
        public static int MergeImageList(object owner, SimpleImageList imageList)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (imageList == null)
            {
                throw new ArgumentNullException("imageList");
            }

            // If Images is not an ICollection, the as cast gives null, and the private overload
            // rejects that with ArgumentNullException.
            return CommandImageManager.MergeImageList(owner, imageList.Images as System.Collections.ICollection);
        }

        /// <summary>
        /// All public owner-based overloads end here. It appends the images, records the block
        /// under the owner, and returns the block's first index.
        /// </summary>
        [Description("Merges an image list into the command image list.")]
        private static int MergeImageList(object owner, System.Collections.ICollection imageList)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (imageList == null)
            {
                throw new ArgumentNullException("imageList");
            }

            lock (CommandImageManager.mergedListOwners)
            lock (CommandImageManager.commandImageList)
            {
                // The first new index is taken under the list lock, so ranges from concurrent
                // merges cannot overlap.
                int index = CommandImageManager.commandImageList.Images.Count;

                foreach (Image image in imageList)
                {
                    CommandImageManager.commandImageList.Images.Add(image);
                }

                lock (CommandImageManager.mergedListOwners)
                {
                    // The Hashtable indexer returns null for a missing key, so an owner's first
                    // merge creates its range list.
                    System.Collections.ArrayList imageRange = CommandImageManager.mergedListOwners[owner] as System.Collections.ArrayList;
                    if (imageRange == null)
                    {
                        imageRange = new System.Collections.ArrayList();
                        CommandImageManager.mergedListOwners[owner] = imageRange;
                    }
                    // The range is stored even when it is empty; the returned index is the offset
                    // to add to image indexes from the merged list.
                    imageRange.Add(new Size(index, imageList.Count));
                }

                // The caller must add this offset to indexes in its own list before registering
                // them. For example, image 2 of a list merged at 40 becomes ID 42.
                return index;
            }
        }

        /// <summary>
        /// Accepts a Windows Forms ImageList. Its images go through the same private merge as a
        /// SimpleImageList.
        /// </summary>
        [Description("Merges an image list into the command image list.")]
        public static int MergeImageList(object owner, ImageList imageList)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (imageList == null)
            {
                throw new ArgumentNullException("imageList");
            }

            return CommandImageManager.MergeImageList(owner, imageList.Images as System.Collections.ICollection);
        }

        /// <summary>
        /// Registering an existing name overwrites its ID, so the last registration wins. The ID is
        /// not checked against the image list.
        /// </summary>
        [Description("Registers a command image.")]
        public static void RegisterCommandImage(string command, int imageID)
        {
            lock (CommandImageManager.commandImageDictionary)
            {
                if (CommandImageManager.commandImageDictionary.Contains(command))
                {
                    CommandImageManager.commandImageDictionary[command] = imageID;
                }
                else
                {
                    CommandImageManager.commandImageDictionary.Add(command, imageID);
                }
            }
        }
        #endregion Public Methods
    }
}
