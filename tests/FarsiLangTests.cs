/*
 * Checks that Farsi text is rewritten into shaped presentation forms in visual right-to-left
 * order, with Latin words and digit runs keeping their own reading order, and that shaping a form
 * reaches its direct child controls.
 */
using System.Windows.Forms;
using Xunit;

namespace FarsiLang.Tests
{
	public class FarsiLangTests
	{
		[Fact]
		public void IniWordShapesInVisualOrder()
		{
			Assert.Equal("ﻡﻼﺳ", TelnofenFarsiLang.IniWord("سلام"));
			Assert.Equal("", TelnofenFarsiLang.IniWord(""));
		}

		/// <summary>
		/// Cases cover the joining forms of a letter, a non-joining letter breaking the chain,
		/// spaces, the lam-alef ligature and mixed scripts.
		/// </summary>
		[Theory]
		[InlineData("بد", "ﺪﺑ")]
		[InlineData("ببب", "ﺐﺒﺑ")]
		[InlineData("بدب", "ﺏﺪﺑ")]
		[InlineData("ب", "ﺏ")]
		[InlineData("ب ب", "ﺏ ﺏ")]
		[InlineData("لا", "ﻻ")]
		[InlineData("ab یک", "کی ab")]
		[InlineData("سال 1403/09/22 و ab cd", "ab cd ﻭ 1403/09/22 ﻝﺎﺳ")]
		public void IniWordJoiningRules(string word, string shaped)
		{
			Assert.Equal(shaped, TelnofenFarsiLang.IniWord(word));
		}

		[Fact]
		public void IniControlTextShapesControlsOnTheForm()
		{
			using (Form form = new Form())
			{
				Label label = new Label();
				label.Text = "سلام";
				Panel panel = new Panel();
				TextBox nested = new TextBox();
				nested.Text = "سلام";
				panel.Controls.Add(nested);
				form.Controls.Add(label);
				form.Controls.Add(panel);
				TelnofenFarsiLang.IniControlText(form);
				Assert.Equal("ﻡﻼﺳ", label.Text);
				// The TextBox sits inside the panel, so this shows that nested controls keep their
				// original text.
				Assert.Equal("سلام", nested.Text);
			}
		}
	}
}
