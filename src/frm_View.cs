/*
 * Shows the rows of a DataTable one at a time, one row per page. The constructor stores the table,
 * sets the index range and renders row 0. The two menu items step the index back or forward and
 * re-render, and they close the form when stepping past either end. dispInfo fills each label
 * whose Tag equals a column name with that column's value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace 余票查询2
{
	public class frm_View : System.Windows.Forms.Form
	{
		private System.Data.DataTable mid_dt;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label lb_page;
		private System.Windows.Forms.Label lb_traincode;
		private System.Windows.Forms.Label lb_fz;
		private System.Windows.Forms.Label lb_dz;
		private System.Windows.Forms.Label lb_yzyp;
		private System.Windows.Forms.Label lb_yzpj;
		private System.Windows.Forms.Label lb_rzyp;
		private System.Windows.Forms.Label lb_ywyp;
		private System.Windows.Forms.Label lb_ywpj;
		private System.Windows.Forms.Label lb_rzpj;
		private System.Windows.Forms.Label lb_fs;
		private System.Windows.Forms.Label lb_ds;
		private System.Windows.Forms.Label lb_ls;
		private System.Windows.Forms.Label lb_rwpj;
		private System.Windows.Forms.Label lb_rwyp;
		private int _currindex=0;
		private int _maxindex=0;
		private System.ComponentModel.IContainer components = null;
		
		public frm_View(System.Data.DataTable dt)
		{   
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			mid_dt=dt;
			_currindex=0;
			// Highest valid row index: a table of 5 rows gives 4, so the page label reads 共5页.
			_maxindex=mid_dt.Rows.Count-1;
			dispInfo();
		}
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// On the first row, 上一条 closes the form instead of moving.
			if(_currindex>0)
			{
				_currindex--;
				dispInfo();
			}
			else
				Close();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			if(_currindex<_maxindex)
			{
				_currindex++;
				dispInfo();
			}
			else
				Close();
		}
		private void dispInfo()
		{
			// Indices are zero-based, so index 2 of 5 rows shows 共5页，当前第3页.
			lb_page.Text="共"+(_maxindex+1)+"页，当前第"+(_currindex+1)+"页";
			lb_traincode.Text=mid_dt.Rows[_currindex]["车次"].ToString();
			for(int i=0;i<mid_dt.Columns.Count;i++)
			{
				foreach(Control obj in this.Controls)
				{
					// The train-code and page labels are filled separately, so they are skipped
					// rather than matched to a column.
					if(obj.Tag.ToString()=="车次")
						continue;
					if(obj.Tag.ToString()=="序号")
						continue;
					if(obj is Label)
						if(obj.Tag.ToString()==mid_dt.Columns[i].ColumnName)
							{
						// Writes "Tag:value" from the current row and stops scanning controls for
						// this column.
						obj.Text=obj.Tag.ToString()+":"+mid_dt.Rows[_currindex][obj.Tag.ToString()].ToString();
						break;
						}
				}
			}
		}
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region 代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.lb_page = new System.Windows.Forms.Label();
			this.lb_traincode = new System.Windows.Forms.Label();
			this.lb_fz = new System.Windows.Forms.Label();
			this.lb_dz = new System.Windows.Forms.Label();
			this.lb_yzyp = new System.Windows.Forms.Label();
			this.lb_yzpj = new System.Windows.Forms.Label();
			this.lb_rzyp = new System.Windows.Forms.Label();
			this.lb_ywyp = new System.Windows.Forms.Label();
			this.lb_ywpj = new System.Windows.Forms.Label();
			this.lb_rzpj = new System.Windows.Forms.Label();
			this.lb_fs = new System.Windows.Forms.Label();
			this.lb_ds = new System.Windows.Forms.Label();
			this.lb_ls = new System.Windows.Forms.Label();
			this.lb_rwpj = new System.Windows.Forms.Label();
			this.lb_rwyp = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "上一条";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "下一条";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// lb_page
			// 
			this.lb_page.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lb_page.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_page.Location = new System.Drawing.Point(0, 248);
			this.lb_page.Name = "lb_page";
			this.lb_page.Size = new System.Drawing.Size(240, 20);
			this.lb_page.Tag = "序号";
			this.lb_page.Text = "序号";
			this.lb_page.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lb_traincode
			// 
			this.lb_traincode.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_traincode.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lb_traincode.ForeColor = System.Drawing.Color.Blue;
			this.lb_traincode.Location = new System.Drawing.Point(0, 0);
			this.lb_traincode.Name = "lb_traincode";
			this.lb_traincode.Size = new System.Drawing.Size(240, 24);
			this.lb_traincode.Tag = "车次";
			this.lb_traincode.Text = "车次";
			this.lb_traincode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lb_fz
			// 
			this.lb_fz.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_fz.Location = new System.Drawing.Point(7, 29);
			this.lb_fz.Name = "lb_fz";
			this.lb_fz.Size = new System.Drawing.Size(118, 20);
			this.lb_fz.Tag = "发站";
			this.lb_fz.Text = "发站";
			// 
			// lb_dz
			// 
			this.lb_dz.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_dz.Location = new System.Drawing.Point(124, 29);
			this.lb_dz.Name = "lb_dz";
			this.lb_dz.Size = new System.Drawing.Size(106, 20);
			this.lb_dz.Tag = "到站";
			this.lb_dz.Text = "到站";
			// 
			// lb_yzyp
			// 
			this.lb_yzyp.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_yzyp.Location = new System.Drawing.Point(7, 113);
			this.lb_yzyp.Name = "lb_yzyp";
			this.lb_yzyp.Size = new System.Drawing.Size(118, 20);
			this.lb_yzyp.Tag = "硬座余票";
			this.lb_yzyp.Text = "硬座余票";
			// 
			// lb_yzpj
			// 
			this.lb_yzpj.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_yzpj.Location = new System.Drawing.Point(7, 169);
			this.lb_yzpj.Name = "lb_yzpj";
			this.lb_yzpj.Size = new System.Drawing.Size(113, 20);
			this.lb_yzpj.Tag = "硬座票价";
			this.lb_yzpj.Text = "硬座票价";
			// 
			// lb_rzyp
			// 
			this.lb_rzyp.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_rzyp.Location = new System.Drawing.Point(122, 113);
			this.lb_rzyp.Name = "lb_rzyp";
			this.lb_rzyp.Size = new System.Drawing.Size(118, 20);
			this.lb_rzyp.Tag = "软座余票";
			this.lb_rzyp.Text = "软座余票";
			// 
			// lb_ywyp
			// 
			this.lb_ywyp.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_ywyp.Location = new System.Drawing.Point(7, 141);
			this.lb_ywyp.Name = "lb_ywyp";
			this.lb_ywyp.Size = new System.Drawing.Size(118, 20);
			this.lb_ywyp.Tag = "硬卧余票";
			this.lb_ywyp.Text = "硬卧余票";
			// 
			// lb_ywpj
			// 
			this.lb_ywpj.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_ywpj.Location = new System.Drawing.Point(7, 197);
			this.lb_ywpj.Name = "lb_ywpj";
			this.lb_ywpj.Size = new System.Drawing.Size(203, 20);
			this.lb_ywpj.Tag = "硬卧票价(上/中/下)";
			this.lb_ywpj.Text = "硬卧票价(上/中/下)";
			// 
			// lb_rzpj
			// 
			this.lb_rzpj.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_rzpj.Location = new System.Drawing.Point(122, 169);
			this.lb_rzpj.Name = "lb_rzpj";
			this.lb_rzpj.Size = new System.Drawing.Size(113, 20);
			this.lb_rzpj.Tag = "软座票价";
			this.lb_rzpj.Text = "软座票价";
			// 
			// lb_fs
			// 
			this.lb_fs.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_fs.Location = new System.Drawing.Point(7, 57);
			this.lb_fs.Name = "lb_fs";
			this.lb_fs.Size = new System.Drawing.Size(118, 20);
			this.lb_fs.Tag = "发时";
			this.lb_fs.Text = "发时";
			// 
			// lb_ds
			// 
			this.lb_ds.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_ds.Location = new System.Drawing.Point(124, 57);
			this.lb_ds.Name = "lb_ds";
			this.lb_ds.Size = new System.Drawing.Size(106, 20);
			this.lb_ds.Tag = "到时";
			this.lb_ds.Text = "到时";
			// 
			// lb_ls
			// 
			this.lb_ls.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_ls.Location = new System.Drawing.Point(7, 85);
			this.lb_ls.Name = "lb_ls";
			this.lb_ls.Size = new System.Drawing.Size(203, 20);
			this.lb_ls.Tag = "历时";
			this.lb_ls.Text = "历时";
			// 
			// lb_rwpj
			// 
			this.lb_rwpj.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_rwpj.Location = new System.Drawing.Point(7, 225);
			this.lb_rwpj.Name = "lb_rwpj";
			this.lb_rwpj.Size = new System.Drawing.Size(203, 20);
			this.lb_rwpj.Tag = "软卧票价(上/下)";
			this.lb_rwpj.Text = "软卧票价(上/下)";
			// 
			// lb_rwyp
			// 
			this.lb_rwyp.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.lb_rwyp.Location = new System.Drawing.Point(122, 141);
			this.lb_rwyp.Name = "lb_rwyp";
			this.lb_rwyp.Size = new System.Drawing.Size(118, 20);
			this.lb_rwyp.Tag = "软卧余票";
			this.lb_rwyp.Text = "软卧余票";
			// 
			// frm_View
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.LightSteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.lb_rwpj);
			this.Controls.Add(this.lb_rwyp);
			this.Controls.Add(this.lb_ds);
			this.Controls.Add(this.lb_ls);
			this.Controls.Add(this.lb_fs);
			this.Controls.Add(this.lb_ywpj);
			this.Controls.Add(this.lb_ywyp);
			this.Controls.Add(this.lb_rzpj);
			this.Controls.Add(this.lb_rzyp);
			this.Controls.Add(this.lb_yzpj);
			this.Controls.Add(this.lb_yzyp);
			this.Controls.Add(this.lb_dz);
			this.Controls.Add(this.lb_fz);
			this.Controls.Add(this.lb_traincode);
			this.Controls.Add(this.lb_page);
			this.Menu = this.mainMenu1;
			this.Name = "frm_View";
			this.Text = "查看列车详情";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
