/*
 * Drives a shown frm_View through its labels and main menu. Open builds a two-train table with
 * fourteen named columns, and the test reads labels by control name.
 */
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace 余票查询2.Tests
{
    public class frm_ViewTests
    {
        static frm_View Open()
        {
            DataTable dt = new DataTable();
            foreach (string name in new[] { "车次", "发站", "到站", "发时", "到时", "历时", "硬座余票", "软座余票", "硬卧余票", "软卧余票", "硬座票价", "软座票价", "硬卧票价(上/中/下)", "软卧票价(上/下)" })
                dt.Columns.Add(name);
            // Each label shows the column name, a colon and the value, except lb_traincode, which
            // shows the value alone.
            dt.Rows.Add("T15", "北京西", "广州", "16:31", "12:01", "19:30", "12", "0", "5", "2", "251", "0", "426/441/455", "664/694");
            dt.Rows.Add("K599", "北京西", "广州", "23:10", "05:53", "30:43", "无", "0", "3", "1", "240", "0", "410/424/438", "636/664");
            frm_View form = new frm_View(dt);
            form.Show();
            return form;
        }

        static string Text(Form form, string name)
        {
            return form.Controls[name].Text;
        }

        [Fact]
        public void Shows_one_train_a_page_and_closes_past_either_end()
        {
            frm_View form = Open();
            Assert.Equal("T15", Text(form, "lb_traincode"));
            Assert.Equal("发站:北京西", Text(form, "lb_fz"));
            Assert.Equal("软卧票价(上/下):664/694", Text(form, "lb_rwpj"));
            Assert.Equal("共2页，当前第1页", Text(form, "lb_page"));

            // MenuItems[1] moves to the next train, and clicking it again on the last page closes
            // and disposes the form.
            form.Menu.MenuItems[1].PerformClick();
            Assert.Equal("K599", Text(form, "lb_traincode"));
            Assert.Equal("到时:05:53", Text(form, "lb_ds"));
            Assert.Equal("共2页，当前第2页", Text(form, "lb_page"));
            Assert.False(form.IsDisposed);

            form.Menu.MenuItems[1].PerformClick();
            Assert.True(form.IsDisposed);

            form = Open();
            // MenuItems[0] on the first page likewise closes the form.
            form.Menu.MenuItems[0].PerformClick();
            Assert.True(form.IsDisposed);
        }
    }
}
