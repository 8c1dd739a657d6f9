/*
 * Holds a list of string keys, serialized by MessagePack as array element 0.
 */
using System.Collections.Generic;
using MessagePack;

namespace DordeNex.Data
{
    [MessagePackObject]
    public class Book
    {
        [Key(0)]
        public List<string> Keys;

        public Book()
        {
            Keys = new List<string>();
        }
    }
}
