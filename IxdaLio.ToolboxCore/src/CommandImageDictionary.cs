/*
 * Maps command strings to integer image IDs, storing each pair in the untyped hashtable that
 * DictionaryBase exposes as Dictionary and boxing the ID on the way in.
 */
namespace IxdaLio.ToolboxCore
{
    using System;
    using System.ComponentModel;
    using System.Collections;

    [Description("Command Image Dictionary class.")]
    public sealed class CommandImageDictionary : DictionaryBase
    {
        #region Indexer
        [Description("The image ID for the specified command.")]
        public int this[string command]
        {
            get
            {
                // Looking up an absent command yields null, and unboxing null to int throws, so
                // callers should check Contains first.
                return (int)Dictionary[command];
            }
            set
            {
                Dictionary[command] = value;
            }
        }
        #endregion Indexer

        #region Public Methods
        [Description("Adds an image ID to the dictionary.")]
        public void Add(string command, int imageID)
        {
            // Unlike the indexer setter, which overwrites, Add throws when the command is already
            // present.
            Dictionary.Add(command, imageID);
        }

        [Description("Determines if an image ID is in the dictionary.")]
        public bool Contains(string command)
        {
            return Dictionary.Contains(command);
        }

        [Description("Removes an image ID from the dictionary.")]
        public void Remove(string command)
        {
            Dictionary.Remove(command);
        }
        #endregion Public Methods
    }
}
