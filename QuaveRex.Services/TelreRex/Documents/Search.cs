/*
 * Builds a search request fluently. The constructor creates an empty Query starting at offset 0
 * and an empty Facet, and each chain method changes them and returns the same instance. Fields,
 * filters and sorts accumulate across calls. FacetFields, From, Size and PointInTime overwrite
 * earlier values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaveRex.Services.TelreRex.Documents
{
    internal class Search
    {
        public const int MaxSize = 25;
        
        public Facet Facet { get; private set; }
        public Query Query { get; private set; }
        public DateTime? Pit { get; private set; }
        
        //flag to determine if the search is based on the point in time version or not
        public bool VersionBasedOnPit { get; set; }
        
        public Search()
        {
            Query = new Query
            {
                Fields = new List<string>(),
                From = 0,
                Filters = new List<Filter>(),
                Sorts = new List<Sorter>()
            };
            
            Facet = new Facet();

            // Stays true unless PointInTime gets null or a caller sets it false. A search that
            // never calls PointInTime therefore keeps true with no Pit.
            VersionBasedOnPit = true;
        }

        public Search FacetFields(params string[] fields)
        {
            Facet.Fields = fields.Select(f => new FacetField { Field = f }).ToList();
            return this;
        }
        
        public Search Fields(params string[] fields)
        {
            Query.Fields.AddRange(fields);
            return this;
        }
        
        public Search Filter(Filter filter)
        {
            Query.Filters.Add(filter);
            return this;
        }
        
        public Search Sort(Sorter sorter)
        {
            Query.Sorts.Add(sorter);
            return this;
        }
        
        public Search From(int? from)
        {
            Query.From = from;
            return this;
        }
        
        public Search Size(int? size)
        {
            // A null size passes, because the lifted comparison with null is false. A size of 25
            // passes and 26 throws.
            if (size > MaxSize)
            {
                throw new ArgumentException("size");
            }
            Query.Size = size;
            return this;
        }

        public Search PointInTime(DateTime? pointInTime)
        {
            Pit = pointInTime;

            VersionBasedOnPit = Pit != null;
            
            return this;
        }
    }
}
