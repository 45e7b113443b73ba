/*
 * Holds the category names a print run uses, starting with an empty list so callers can add names
 * without a null check.
 */
using System.Collections.Generic;

namespace KeyDepot.CoreClasses
{
    public class PrintFilter
    {
        public PrintFilter() 
        {
            category_names = new List<string>();
        }

        public List<string> category_names { get; set; }
    }
}
