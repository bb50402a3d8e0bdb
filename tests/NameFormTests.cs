/*
 * Drives NameForm as an open form: Open seeds both player names and a language code, then each
 * test edits the text boxes and clicks the buttons found by name, and checks that only OK copies
 * the edited names back into the public fields and that the title and OK caption follow the
 * language code.
 */
using System.Windows.Forms;
using Xunit;

namespace MemoryGame.Tests
{
	public class NameFormTests
	{
		static NameForm Open(int language)
		{
			NameForm form = new NameForm();
			form.strPlayer1 = "Ann";
			form.strPlayer2 = "Ben";
			form.iLanguage = language;
			// Show rather than ShowDialog, so the test keeps running while the form is open and
			// can work its controls directly.
			form.Show();
			return form;
		}

		[Fact]
		public void OkCopiesTheEditedNamesBack()
		{
			using (NameForm form = Open(1))
			{
				Assert.Equal("Ann", Helpers.Find<TextBox>(form, "textPlayer1").Text);
				Assert.Equal("Ben", Helpers.Find<TextBox>(form, "textPlayer2").Text);
				Helpers.Find<TextBox>(form, "textPlayer1").Text = "Carl";
				Helpers.Find<Button>(form, "buttonOK").PerformClick();
				Assert.Equal("Carl", form.strPlayer1);
				Assert.Equal("Ben", form.strPlayer2);
			}
		}

		[Fact]
		public void CancelLeavesTheNames()
		{
			using (NameForm form = Open(1))
			{
				Helpers.Find<TextBox>(form, "textPlayer1").Text = "Carl";
				Helpers.Find<Button>(form, "buttonCancel").PerformClick();
				Assert.Equal("Ann", form.strPlayer1);
			}
		}

		[Theory]
		[InlineData(950, "請輸入玩家名稱", "確定")]
		[InlineData(936, "请输入玩家名称", "确定")]
		[InlineData(1, "Enter Player Name", "&OK")]
		public void CaptionsFollowTheLanguage(int language, string title, string ok)
		{
			using (NameForm form = Open(language))
			{
				Assert.Equal(title, form.Text);
				Assert.Equal(ok, Helpers.Find<Button>(form, "buttonOK").Text);
			}
		}
	}
}
