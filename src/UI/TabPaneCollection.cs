/*
 * Restricts a ViewCollection to TabPane children: the Control-typed Add and AddAt overloads reject
 * anything else with ArgumentException, so the typed indexer and enumerator can cast each element
 * back to TabPane.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Garvilor.Dnn.JQuery.UI
{
    #region Class

    public class TabPaneCollection : ViewCollection, IEnumerable<TabPane>
    {
        public TabPaneCollection(Control owner)
            : base(owner)
        {
        }

        public override void Add(Control child)
        {
            if (!(child is TabPane))
                throw new ArgumentException("Control is not of required type TabPane.", "child");
            base.Add(child);
        }

        /// <summary>
        /// Typed overload that the compiler picks for TabPane arguments, so the runtime type check
        /// is skipped.
        /// </summary>
        public void Add(TabPane child)
        {
            base.Add(child);
        }

        public override void AddAt(int index, Control child)
        {
            if (!(child is TabPane))
                throw new ArgumentException("Control is not of required type TabPane.", "child");
            base.AddAt(index, child);
        }

        public void AddAt(int index, TabPane child)
        {
            base.AddAt(index, child);
        }

        public new TabPane this[int index]
        {
            // The cast holds as long as every insert goes through the checked overloads above.
            get { return (TabPane)base[index]; }
        }
        #region IEnumerable<TabPane> Members

        public new IEnumerator<TabPane> GetEnumerator()
        {
            // Reads Count on each pass and yields each item by index through the typed indexer.
            for (int i = 0; i < Count; ++i)
                yield return this[i];
        }

        #endregion
    }
    #endregion
}
