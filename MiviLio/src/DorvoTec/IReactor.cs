using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>A unit in which reactions take place.</summary>
    public interface IReactor
    {
        ReactionExtList ReactionList { get; }
    }
}
