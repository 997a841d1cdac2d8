/*
 * Unit tests of the custom WinForms controls: CTextBox filtering and case formatting, filling
 * combo boxes, number validation, CListView's lookup of rows by id, and CDataGrid's copy, paste
 * and time editing. Keystrokes go through two helper subclasses that run the control's own key
 * handlers and then insert each character not marked handled, as the framework would. The grid
 * tests bind arrays of WorkScheduleRow, so the effect of an edit is read from those objects
 * afterwards.
 */
using System;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;
using LorroDor;
using LorroDor.CustomControl;
using Xceed.Grid;
using Xunit;

namespace AdCal.Tests
{
	public class CustomControlTest
	{
		/// <summary>
		/// Types keys as the user would: a key the box does not handle is inserted at the caret.
		/// </summary>
		private class TypedTextBox : CTextBox
		{
			/// <summary>
			/// OnKeyPress is protected, so it can only be called from this subclass. A key the box
			/// marks handled is dropped, which is how a style's filter shows in the result.
			/// </summary>
			public string Type(string keys)
			{
				foreach (char c in keys)
				{
					KeyPressEventArgs e = new KeyPressEventArgs(c);
					OnKeyPress(e);
					if (!e.Handled)
					{
						SelectedText = c.ToString();
					}
				}
				return Text;
			}
		}

		private class ScheduleGrid : CDataGrid
		{
			public void SelectRows(params int[] rows)
			{
				foreach (int row in rows)
				{
					GridView.Rows[row].Selected = true;
				}
			}

			/// <summary>
			/// Types keys into the open cell editor as the user would: each key is pressed, inserted
			/// at the caret unless handled, and let go.
			/// </summary>
			public void Type(string keys)
			{
				// Needs a cell in edit with a TextBox editor, so EnterEdit must come first.
				TextBox editor = (TextBox)GridView.EditingControl;
				foreach (char c in keys)
				{
					KeyPressEventArgs e = new KeyPressEventArgs(c);
					Ui.Call(editor, "OnKeyPress", e);
					// Keeps the editor's length limit as typing would: with MaxLength 5, five
					// characters and nothing selected, the key is dropped.
					if (!e.Handled && editor.TextLength - editor.SelectionLength < editor.MaxLength)
					{
						editor.SelectedText = c.ToString();
					}
					// Digits map to their own key, so '6' becomes Keys.D6; every other character,
					// the colon included, is released as Keys.Oem1.
					Ui.Call(editor, "OnKeyUp", new KeyEventArgs(Char.IsDigit(c) ? Keys.D0 + (c - '0') : Keys.Oem1));
				}
			}
		}

		[Fact]
		public void TheCustomerSearchBoxKeepsQuotesOutOfTheSearchSql()
		{
			// set up as CustomerSearchEditor sets up its search box
			TypedTextBox search = new TypedTextBox();
			search.BlockSqlChars = true;
			search.TextBoxStyle = TextBoxStyles.LowerCase;

			// Without BlockSqlChars the apostrophe stays; with it, the quote and the semicolon are
			// dropped and the text is lowered.
			Assert.Equal("O'Neil", new TypedTextBox().Type("O'Neil"));
			Assert.Equal("oneil", search.Type("O'Neil;"));
			Assert.Equal("name starts with('oneil')", Util.GetCustomerSearchWhereStmt(search.Text));

			// pasted or set text is cleaned too, and only once raises TextChanged
			int changes = 0;
			search.TextChanged += delegate { changes++; };
			// Set text is cleaned of both kinds of quote, and the cleaning does not raise a second
			// TextChanged.
			search.Text = "Anna \"Bo\"'";
			Assert.Equal("anna bo", search.Text);
			Assert.Equal(1, changes);
		}

		[Theory]
		[InlineData(TextBoxStyles.Numeric, "07a0-1 2", "07012")]
		[InlineData(TextBoxStyles.NumericInput, "1x2", "12")]
		[InlineData(TextBoxStyles.PhoneNumber, "+46 (70)-1x", "+46 (70)-1")]
		[InlineData(TextBoxStyles.NoSpaces, "Dr Eva", "DrEva")]
		[InlineData(TextBoxStyles.Default, "Eva;'", "Eva;'")]
		public void EachStyleLetsInOnlyItsCharacters(TextBoxStyles style, string typed, string expected)
		{
			TypedTextBox box = new TypedTextBox();
			box.TextBoxStyle = style;
			// Numeric drops letters, hyphens and spaces, so "07a0-1 2" gives "07012"; PhoneNumber
			// keeps the plus sign, brackets, hyphens and spaces but drops letters.
			Assert.Equal(expected, box.Type(typed));
			// a stored value the program shows stays as it is
			box.Text = typed;
			Assert.Equal(typed, box.Text);
		}

		[Theory]
		[InlineData(TextBoxStyles.ProperCase, " aNNA-karin  svensson ", "Anna-Karin  Svensson")]
		[InlineData(TextBoxStyles.Address, "storgatan 12b, lgh 1101", "Storgatan 12b, Lgh 1101")]
		[InlineData(TextBoxStyles.UpperCaseFirstAllWords, "eva McDonald", "Eva McDonald")]
		[InlineData(TextBoxStyles.UpperCaseFirstLetter, "eva mcDonald", "Eva mcDonald")]
		[InlineData(TextBoxStyles.OnlyFirstLetterUppercase, "EVA SVENSSON", "Eva svensson")]
		[InlineData(TextBoxStyles.Normal, " eva ", " eva ")]
		public void FormatTextGivesTheCaseOfTheStyle(TextBoxStyles style, string text, string expected)
		{
			CTextBox box = new CTextBox();
			box.TextBoxStyle = style;
			box.Text = text;
			// ProperCase trims the outer spaces but keeps the double space inside;
			// OnlyFirstLetterUppercase lowers every letter after the first.
			box.FormatText();
			Assert.Equal(expected, box.Text);
		}

		private class ListRowEditor : Jalrino.AdCalV2.Editor.RowEditor
		{
			public void Fill(ComboBox box, object[] list)
			{
				// SetList is reached through this subclass and gets the same arguments that
				// CalUtil.SetList gets in the test below.
				SetList(box, list, "ShortName", "ResId", 0);
			}
		}

		[Fact]
		public void AComboFilledFromAnEmptyListSelectsNothing()
		{
			// as the export of customers fills its resources where there are none
			ComboBox box = new ComboBox();
			Jalrino.AdCalV2.Util.CalUtil.SetList(box, new ResourceRow[0], "ShortName", "ResId", 0);
			Assert.Equal(-1, box.SelectedIndex);
			ComboBox rowBox = new ComboBox();
			new ListRowEditor().Fill(rowBox, new ResourceRow[0]);
			Assert.Equal(-1, rowBox.SelectedIndex);
		}

		[Fact]
		public void ANumberTooLargeForItsFieldIsShownAsAnError()
		{
			// as the row editors check a treatment's time (int) and price (decimal)
			ErrorProvider errors = new ErrorProvider();
			Jalrino.AdCalV2.Util.FieldValidator validator = new Jalrino.AdCalV2.Util.FieldValidator(errors);
			TextBox time = new TextBox();
			time.Text = "99999999999";
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
			// 99999999999 is above Int32's largest value, 2147483647, so the check cancels and
			// sets an error text.
			validator.txtValidateInteger(time, e);
			Assert.True(e.Cancel);
			Assert.NotEqual("", errors.GetError(time));
			TextBox price = new TextBox();
			// 1 followed by 30 zeros is above decimal's largest value, about 7.9 × 10^28.
			price.Text = "1" + new string('0', 30);
			e = new System.ComponentModel.CancelEventArgs();
			validator.txtValidateDecimal(price, e);
			Assert.True(e.Cancel);
		}

		[Fact]
		public void TheListFindsAndDeletesRowsKeptInItsItems()
		{
			CListView list = new CListView();
			list.CreateControl();
			list.AddColumn("Group");
			foreach (int id in new int[] {1, 2, 3})
			{
				CalendarGroupRow row = new CalendarGroupRow();
				row.CalGrpId = id;
				ListViewItem item = new ListViewItem("Group " + id);
				item.Tag = row;
				list.Items.Add(item);
			}
			Assert.Null(list.GetSelectedDataRow());

			// a row read again from the database is another object with the same id
			CalendarGroupRow second = new CalendarGroupRow();
			second.CalGrpId = 2;
			ListViewItem found = list.GetListViewItem(second);
			Assert.Equal("Group 2", found.Text);
			CalendarGroupRow absent = new CalendarGroupRow();
			absent.CalGrpId = 4;
			Assert.Null(list.GetListViewItem(absent));

			found.Selected = true;
			Assert.Equal(2, ((CalendarGroupRow)list.GetSelectedDataRow()).CalGrpId);
			// Deleting removes the selected item, leaving two, and no selection remains.
			list.DeleteSelectedRows();
			Assert.Equal(2, list.Items.Count);
			Assert.Null(list.GetListViewItem(second));
			Assert.Null(list.GetSelectedDataRow());
		}

		[Fact]
		public void TheScheduleGridPastesCopiedDaysOverTheRestOfTheYear()
		{
			WorkScheduleRow[] days = new WorkScheduleRow[7];
			for (int i = 0; i < days.Length; i++)
			{
				days[i] = new WorkScheduleRow();
				days[i].StartTime = new DateTime(2026, 1, 5 + i, 8, 0, 0);
				days[i].EndTime = days[i].StartTime.AddHours(9);
				days[i].IsWorking = true;
			}
			// Day 0 starts at 9:30 instead of 8:00 and day 1 is a day off; these two rows are the
			// pattern copied below.
			days[1].IsWorking = false;
			days[0].StartTime = days[0].StartTime.AddMinutes(90);

			ScheduleGrid grid = new ScheduleGrid();
			grid.AddDateColumn("Day", "Date");
			grid.AddColumn("IsWorking", "Working", false);
			grid.AddTimeColumn("StartTimeAsString", "Start");
			grid.AddColumn("HolidayDesc", "Holiday", true);
			grid.AddHiddenColumn("IsModified");
			// the editor's rules: a day off can't have its times edited; a change marks the row
			grid.AddingDataRow += delegate(object sender, AddingDataRowEventArgs e)
			{
				e.DataRow.Cells["StartTimeAsString"].ReadOnly = !(bool)e.DataRow.Cells["IsWorking"].Value;
			};
			grid.DataRowTemplate.Cells["IsWorking"].ValueChanging += delegate(object sender, ValueChangingEventArgs e)
			{
				((Cell)sender).ParentRow.Cells["StartTimeAsString"].ReadOnly = !(bool)e.NewValue;
			};
			// These template handlers are added before SetDataBinding, whose rows are built from
			// the template.
			foreach (DataCell cell in grid.DataRowTemplate.Cells)
			{
				cell.ValueChanged += delegate(object sender, EventArgs e)
				{
					((Cell)sender).ParentRow.Cells["IsModified"].Value = true;
				};
			}
			days[4].HolidayDesc = "Trettondedag jul";
			grid.SetDataBinding(days, "");
			Assert.True(grid.DataRows[1].Cells["StartTimeAsString"].ReadOnly);

			// With nothing selected there is nothing to copy, and the call returns false.
			Assert.False(grid.CopySelectedRows());
			grid.SelectRows(0, 1);
			Assert.True(grid.CopySelectedRows());
			// Pasting repeats the two copied rows down to the last one: row i takes row i % 2. So
			// row 4 gets day 0's working 9:30 start on its own date, 9 January, and keeps its
			// holiday text.
			grid.PasteRows(true);

			for (int i = 2; i < days.Length; i++)
			{
				WorkScheduleRow copied = days[i % 2];
				Assert.Equal(copied.IsWorking, days[i].IsWorking);
				Assert.True(days[i].IsModified);
				Assert.Equal(!copied.IsWorking, grid.DataRows[i].Cells["StartTimeAsString"].ReadOnly);
				if (copied.IsWorking)
				{
					Assert.Equal(new DateTime(2026, 1, 5 + i, 9, 30, 0), days[i].StartTime);
				}
			}
			// Day 3 takes day 1's day off, so its start is not written and stays at 8:00.
			Assert.Equal(new DateTime(2026, 1, 8, 8, 0, 0), days[3].StartTime);
			Assert.Equal("Trettondedag jul", days[4].HolidayDesc);
			// The copied rows themselves are not marked modified.
			Assert.False(days[0].IsModified);
		}

		[Fact]
		public void ATimeTypedWithItsColonIsTakenAsTheColonTheCellAddsItself()
		{
			WorkScheduleRow day = new WorkScheduleRow();
			day.StartTime = new DateTime(2026, 1, 5, 8, 0, 0);
			ScheduleGrid grid = new ScheduleGrid();
			grid.AddTimeColumn("StartTimeAsString", "Start");
			using (Form form = new Form())
			{
				form.Controls.Add(grid);
				form.Show();
				grid.SetDataBinding(new WorkScheduleRow[] { day }, "");
				Cell cell = grid.DataRows[0].Cells["StartTimeAsString"];
				cell.EnterEdit();
				// The editor supplies the colon after 16 by itself, and the typed colon must not
				// be added as a second one.
				grid.Type("16:30");
				// LeaveEdit(true) commits the text to the bound row, where it is read after the
				// form is gone.
				cell.LeaveEdit(true);
			}
			Assert.Equal(new DateTime(2026, 1, 5, 16, 30, 0), day.StartTime);
		}
	}
}
