using System;
using System.Data;
using System.Windows.Forms;
using 余票查询2;

// The caller's part: fetch a comma-separated train list and browse it in frm_View.
static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		string text = new HttpClient().GetData(args[0], "");
		if (text.StartsWith("-1"))
		{
			MessageBox.Show(text.Substring(2));
			return;
		}
		string[] lines = text.Trim().Split('\n');
		DataTable dt = new DataTable();
		foreach (string name in lines[0].Trim().Split(','))
			dt.Columns.Add(name);
		for (int i = 1; i < lines.Length; i++)
			dt.Rows.Add(lines[i].Trim().Split(','));
		Application.Run(new frm_View(dt));
	}
}
