/*
 * Identity and description shared by map elements: id, type, info and comment.
 */
using System;
using Calsarix.Library;

namespace Calsarix.Contracts
{
    public interface IMapElement
    {
        int Id { get; set; }

        MapElementType Type { get; set; }

        string Info { get; set; }

        string Comment { get; set; }
    }
}
