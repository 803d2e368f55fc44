/*
 * Checks that TabPaneCollection accepts only TabPane controls and keeps their positions, and that
 * a TabPane reports its parent's visibility once it has a parent.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using Garvilor.Dnn.JQuery.UI;
using Xunit;

namespace Garvilor.Dnn.JQuery.Tests
{
    public class TabPaneTests
    {
        [Fact]
        public void TabPaneCollectionHoldsOnlyTabPanesInOrder()
        {
            var panes = new TabPaneCollection(new Panel());
            TabPane first = new TabPane(), second = new TabPane();
            panes.Add(second);
            // AddAt 0 places first ahead of second, which was already added.
            panes.AddAt(0, first);

            Assert.Same(second, panes[1]);
            Assert.Equal(new[] { first, second }, panes.ToArray());
            // A Label is rejected with ArgumentException by both Add and AddAt.
            Assert.Throws<ArgumentException>(() => panes.Add(new Label()));
            Assert.Throws<ArgumentException>(() => panes.AddAt(0, new Label()));
        }

        [Fact]
        public void ParentedTabPaneReportsItsParentsVisibility()
        {
            var parent = new Panel();
            // Unparented, the pane reports its own false. Once added, it reports the parent's
            // visibility and ignores its own setting.
            var pane = new TabPane { Visible = false };
            Assert.False(pane.Visible);
            parent.Controls.Add(pane);
            Assert.True(pane.Visible);

            parent.Visible = false;
            Assert.False(pane.Visible);
        }
    }
}
