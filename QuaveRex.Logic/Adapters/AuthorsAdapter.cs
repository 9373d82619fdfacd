/*
 * Converts author lists stored as single strings, with entries separated by a comma and a space,
 * into other author strings. Private helpers split a string on that separator and rejoin a list
 * with each entry trimmed and the entries sorted. Public methods use these helpers to split
 * fragment from branch authors, keep entries that have a parenthesised part, take the first entry,
 * or build one string from names with optional roles.
 */
namespace QuaveRex.Logic.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class AuthorsAdapter
    {
        private const string Separator = ", ";

        /// <summary>
        /// If only one input has content, it is returned unchanged in its own slot. Otherwise each
        /// global entry goes to the fragment side if it starts with any fragment author, and to the
        /// branch side if not. For example, "Smith" against "Smith J., Brown K." gives ("Smith J.",
        /// "Brown K."). Both blank gives (null, null).
        /// </summary>
        public (string Authors, string AuthorsBranch) GetFragmentAuthors(string authors, string globalAuthors)
        {
            if (string.IsNullOrWhiteSpace(authors) && !string.IsNullOrWhiteSpace(globalAuthors))
            {
                return (null, globalAuthors);
            }

            if (!string.IsNullOrWhiteSpace(authors) && string.IsNullOrWhiteSpace(globalAuthors))
            {
                return (authors, null);
            }

            var splitAuthors = SplitToCollection(authors);
            var splitGlobalAuthors = SplitToCollection(globalAuthors);

            var fragmentGlobalAuthors = splitGlobalAuthors.Where(g => splitAuthors.Any(g.StartsWith)).ToList();
            // Except also removes repeated branch entries, so each remaining name appears only
            // once.
            var branchGlobalAuthors = splitGlobalAuthors.Except(fragmentGlobalAuthors).ToList();

            var fragment = MergeCollection(fragmentGlobalAuthors);
            var branch = MergeCollection(branchGlobalAuthors);

            return (fragment, branch);
        }

        public string GetMainAuthors(string globalAuthors)
        {
            if (string.IsNullOrWhiteSpace(globalAuthors))
            {
                return null;
            }

            // Keeps the entries that contain an opening parenthesis; when there are none, the
            // input string is returned as given and is not sorted.
            var basicAuthors = SplitToCollection(globalAuthors).Where(a => a.Contains("(")).ToList();
            if (!basicAuthors.Any())
            {
                return globalAuthors;
            }

            return MergeCollection(basicAuthors);
        }

        public string GetFirstAuthor(string authors)
        {
            if (string.IsNullOrWhiteSpace(authors))
            {
                return null;
            }

            // Returns the first entry in its original order, untrimmed, not the alphabetically
            // first one.
            var firstAuthor = SplitToCollection(authors).First();

            return firstAuthor;
        }

        public string MergeAuthors(IList<string> authors)
        {
            if (authors == null || !authors.Any())
            {
                return null;
            }

            return MergeCollection(authors);
        }

        public string MergeAuthorsWithRoles(IList<(string Author, IEnumerable<string> Roles)> authorsWithRoles)
        {
            if (authorsWithRoles == null || !authorsWithRoles.Any())
            {
                return null;
            }

            // An author with null or empty roles stays as the bare name; otherwise the roles are
            // added in parentheses, so ("Brown", ["ed.", "tr."]) becomes "Brown (ed., tr.)", and
            // then the whole list is sorted.
            return MergeCollection(authorsWithRoles.Select(a =>
                 a.Roles?.Any() != true ? a.Author : a.Author + " (" + string.Join(Separator, a.Roles) + ")")
                .ToList());
        }

        private static string[] SplitToCollection(string commaSeparatedAuthors)
        {
            // Null becomes an empty array. Only the exact comma-and-space pair splits, so "A,B"
            // stays one entry.
            return (commaSeparatedAuthors ?? string.Empty).Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string MergeCollection(IList<string> collection)
        {
            if (collection == null || collection.Count <= 0)
            {
                return null;
            }

            // Entries are trimmed before sorting so that leading spaces do not change the order.
            return string.Join(Separator, collection.Select(a => a.Trim()).OrderBy(a => a));
        }
    }
}
