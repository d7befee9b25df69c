using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a stream distributor (one outlet point feeds several streams).</summary>
    public interface IStreamDistributor
    {
    }
}
