using System;
using System.Windows.Forms;
using FarsiLang;
using Lannenix.Globalization;

namespace Example
{
	/// <summary>
	/// Shows today's Jalali date with its Farsi weekday and month name, shaped for display.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			JalaliDate today = new JalaliDate(DateTime.Now);
			Form form = new Form();
			form.Text = "Lannenix.Globalization";
			form.Controls.Add(new Label { Text = today.ToString('/'), Top = 10, Left = 10, Width = 260 });
			form.Controls.Add(new Label { Text = today.DayOfWeekFa.ToString(), Top = 40, Left = 10, Width = 260 });
			form.Controls.Add(new Label { Text = today.GetFaMonthName(today.Month).ToString(), Top = 70, Left = 10, Width = 260 });
			TelnofenFarsiLang.IniControlText(form);
			Application.Run(form);
		}
	}
}
