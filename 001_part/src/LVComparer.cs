/*
 * Orders ListView rows by the text in column Column, using the first column when either row lacks
 * it; anything not a row compares equal.
 */
using System.Collections;
using System.Windows.Forms;

class LVComparer : IComparer {
	public int Column;
	
	public int Compare(object obj1, object obj2) {
		ListViewItem item1 = obj1 as ListViewItem;
		ListViewItem item2 = obj2 as ListViewItem;

		if (item1 == null || item2 == null) return 0;

		var subItems1 = item1.SubItems;
		var subItems2 = item2.SubItems;
		int column = Column;
		if (subItems1.Count <= column || subItems2.Count <= column) {
			column = 0;
		}
		return string.Compare(subItems1[column].Text, subItems2[column].Text);
	}
}
