using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>A screen made of decks.</summary>
    public interface IScreenDecks
    {
        eScreenModel Model { get; }
    }
}
