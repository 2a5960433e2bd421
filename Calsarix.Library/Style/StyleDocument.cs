/*
 * Finds StyleSheet entries loaded by StyleXmlParser, using the ToString text of a selector as the
 * key. One selector gives a direct key match. A set of selectors picks the first one that matches
 * a top-level key, then walks down Children, moving at each level into the first child whose
 * Selector equals the text of any selector.
 */
using System.Collections.Generic;

namespace Calsarix.Library.Style
{
    public class StyleDocument<T>
    {
        /// <summary>
        /// The constructor replaces this empty dictionary with whatever LoadStyle returns.
        /// </summary>
        private Dictionary<string, StyleSheet> styles = new Dictionary<string, StyleSheet>();

        public StyleDocument(string filePath)
        {
            this.styles = StyleXmlParser.LoadStyle(filePath);
        }

        public StyleSheet GetStyle(T selector)
        {
            StyleSheet result = null;
            string key = selector.ToString();
            // TryGetValue sets result to null on a miss, so an unknown selector returns null
            // instead of throwing.
            this.styles.TryGetValue(key, out result);

            return result;
        }

        public StyleSheet GetStyle(IEnumerable<T> selectors)
        {
            StyleSheet result = null;

            foreach (var item in selectors)
            {
                string key = item.ToString();
                // Empty keys are skipped. Selectors are tried in order, and the first hit is used
                // as the root.
                if (!string.IsNullOrEmpty(key) && this.styles.TryGetValue(key, out result))
                {
                    this.setChildStyle(ref result, selectors);
                    break;
                }
            }

            return result;
        }

        private void setChildStyle(ref StyleSheet style, IEnumerable<T> selectors)
        {
            // The loop ends only when no child at the current level matches. Example: with
            // selectors a and b and sheets a, b, c nested in that order, it moves from a to b,
            // finds no match for c, and returns b.
            for (int i = 0; style.Children != null && i < style.Children.Count; i++)
            {
                foreach (var item in selectors)
                {
                    if(style.Children[i].Selector == item.ToString())
                    {
                        style = style.Children[i];
                        // go on from the first child of the matched one
                        i = -1;
                        break;
                    }
                }
            }
        }
    }
}
