using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.EditorBase.CommandManager
{   
    /// <summary>
    /// Command Container Stack class.
    /// </summary>
    /// <version>1.0.0</version>  
    [Description("Command Container Stack class.")]
    public sealed class CommandContainerStack : CollectionBase
    {   
        /// <summary>
        /// The ICommandContainer at a specified index.
        /// </summary>
        /// <version>1.0.11</version>  
        [Description("The ICommandContainer at a specified index.")]
        private ICommandContainer this[int index] 
        {   
            get 
            {   
                // Entries are only added through Push or the private helpers, so the cast should
                // not yield null for a non-null container; an index outside 0..Count-1 throws
                // ArgumentOutOfRangeException.
                return (List[index] as ICommandContainer);
            }   
            set 
            {   
                List[index] = value;
            }
        }
        
        /// <summary>
        /// Add a command container.
        /// </summary>
        /// <version>1.0.11</version>  
        [Description("Add a command container.")]
        private int Add(ICommandContainer commandContainer)
        {   
            return List.Add(commandContainer);
        }
        
        /// <summary>
        /// Check for a command container.
        /// </summary>
        /// <version>1.0.11</version>  
        [Description("Check for a command container.")]
        public bool Contains(ICommandContainer commandContainer)
        {   
            return List.Contains(commandContainer);
        }
        
        /// <summary>
        /// Finds the topmost command object for the given command name.
        /// </summary>
        /// <param name="command"></param>
        /// <returns>The command.</returns>
        /// <version>1.0.11</version>  
        [Description("Finds the top most command object for the given command name.")]
        public ICommand FindTopMostCommand(string command) 
        {   
            // Walks from the last pushed container down to the first, so a container pushed later
            // hides the same command name in an earlier one. With containers A, B, C pushed in
            // that order and both A and C holding "Save", C's handler is returned.
            for(int i = Count - 1; i >= 0; i--) 
            {   
                // Throws a NullReferenceException if a null container was pushed, or if a
                // container has no Commands collection.
                if(this[i].Commands.Contains(command)) 
                {   
                    return this[i].Commands[command];
                }   
            }   
            // Returns null when the stack is empty or when no container holds the name; callers
            // must check before invoking the result.
            return null;
        }   
        
        /// <summary>
        /// Return index of a command container.
        /// </summary>
        /// <version>1.0.11</version>  
        [Description("Return index of a command container.")]
        public int IndexOf(ICommandContainer commandContainer)
        {   
            return List.IndexOf(commandContainer);
        }   
        
        /// <summary>
        /// Insert a command container.
        /// </summary>
        /// <version>1.0.11</version>  
        [Description("Insert a command container.")]
        private void Insert(int index, ICommandContainer commandContainer)
        {   
            List.Insert(index, commandContainer);
        }   

        /// <summary>
        /// Returns the top command container on the stack without removing it.
        /// </summary>       
        /// <returns></returns>
        /// <version>1.0.11</version>  
        [Description("Returns the top command container on the stack without removing it.")]
        public ICommandContainer Peek()
        {   
            // Peek and Pop throw on an empty stack instead of returning null, so callers should
            // test Count first.
            if(List.Count == 0) 
            {   
                throw new System.InvalidOperationException("Empty Stack");
            }   
            return (List[List.Count - 1] as ICommandContainer);
        }   
        
        /// <summary>
        /// Pops a command container from the top of the stack.
        /// </summary>
        /// <returns></returns>
        /// <version>1.0.11</version>  
        [Description("Pops a command container from the top of the stack.")]
        public ICommandContainer Pop()
        {   
            if(List.Count == 0) 
            {   
                throw new System.InvalidOperationException("Empty Stack");
            }

            // The top container is read before RemoveAt, because after removal the last index
            // points at the next container down.
            ICommandContainer commandContainer = this[List.Count - 1];

            // RemoveAt comes from CollectionBase and goes through its OnRemove hooks, the same as
            // a removal through List.
            this.RemoveAt(List.Count - 1);

            return commandContainer;
        }   
        
        /// <summary>
        /// Pushes a command container to the top of the stack.
        /// </summary>
        /// <version>1.0.11</version>  
        [Description("Pushes a command container to the top of the stack.")]
        public void Push(ICommandContainer commandContainer)
        {   
            // Push appends at the end of the list, so the end is the top of the stack; Peek, Pop
            // and FindTopMostCommand all depend on this ordering. Duplicates and null are
            // accepted.
            List.Add(commandContainer);
        }   
        
        /// <summary>
        /// Remove a command container.
        /// </summary>
        /// <version>1.0.11</version>  
        [Description("Remove a command container.")]
        private void Remove(ICommandContainer commandContainer)
        {   
            List.Remove(commandContainer);
        }   
    }
}
