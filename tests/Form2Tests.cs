/*
 * Tests drive Form2 the way a player would: they press its buttons, click items in a square's
 * context menu, and reach private fields and methods through reflection. xUnit builds and shows a
 * fresh form for each test and disposes it afterward. To enter a number, choose records the square
 * in rowClick and colClick and then clicks a menu item. offered runs the mouse-enter handler
 * before reading a menu. The tests expect verifyGame to return 2 for an empty board, 1 for a valid
 * board and 0 for a contradiction.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Sudoku.Tests
{
	// Drives the 5ud0ku window as the player does: buttons, a square's right-click menu, the mouse entering a square.
	public class Form2Tests : IDisposable
	{
		private Form2 form = new Form2();

		public Form2Tests()
		{
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private T field<T>(string name)
		{
			// The name must match a non-public instance field; a wrong name gives a null
			// FieldInfo, so GetValue throws.
			return (T)typeof(Form2).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private object call(string name, params object[] args)
		{
			return typeof(Form2).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		private MyLabel square(int r, int c)
		{
			return field<MyLabel[,]>("sudokuLabels")[r,c];
		}

		private void press(string button)
		{
			field<Button>(button).PerformClick();
		}

		private void choose(int r, int c, int val)
		{
			form.rowClick = r;
			form.colClick = c;
			// First throws if the menu offers no item with value val.
			square(r,c).ContextMenu.MenuItems.Cast<SudokuChoice>().First(m => m.getValue() == val).PerformClick();
		}

		private int[] offered(int r, int c)
		{
			// The handler is invoked with the square as sender, so the menu is read as it stands
			// once the mouse has entered.
			call("sudokuLabelMouseEnter", square(r,c), EventArgs.Empty);
			return square(r,c).ContextMenu.MenuItems.Cast<SudokuChoice>().Select(m => m.getValue()).ToArray();
		}

		private int verifyWith(Func<int, int, int> value)
		{
			for(int r=0;r<9;r++)
				for(int c=0;c<9;c++)
					form.mySudoku.table[r,c] = value(r,c);
			// Every square is overwritten before the check, so earlier entries do not matter.
			return (int)call("verifyGame");
		}

		private static int valid(int r, int c)
		{
			// Produces a valid grid. Row 0 is 1..9, and each later row is shifted: row 1 starts at
			// 4, row 3 at 2. Column offsets r*3+r/3 mod 9 are 0,3,6,1,4,7,2,5,8, all distinct.
			return (r*3 + r/3 + c) % 9 + 1;
		}

		[Fact]
		public void StartShowsTitleInstructionsAndNewGameOnly()
		{
			Assert.Equal("5ud0ku", form.Text);
			Assert.True(field<Label>("label1").Visible);
			Assert.Contains("Press New Game", field<Label>("label2").Text);
			Assert.True(field<Button>("newGame").Visible);
			Assert.False(field<Button>("checkGame").Visible);
			Assert.False(field<Button>("solveGame").Visible);
			Assert.False(square(4,4).Visible);
		}

		[Fact]
		public void NewGameShowsABlankBoardOfferingZeroToNineAndStartsAgainAfterEntries()
		{
			press("newGame");
			Assert.True(field<Button>("checkGame").Visible);
			Assert.True(field<Button>("solveGame").Visible);
			Assert.False(field<Label>("label1").Visible);
			for(int r=0;r<9;r++)
			{
				for(int c=0;c<9;c++)
				{
					Assert.True(square(r,c).Visible);
					Assert.Equal("", square(r,c).Text);
					// Value 0 is offered too; choosing it clears the square.
					Assert.Equal(Enumerable.Range(0, 10), square(r,c).ContextMenu.MenuItems.Cast<SudokuChoice>().Select(m => m.getValue()));
				}
			}

			choose(0,0,5);
			SudokuModel first = form.mySudoku;
			press("newGame");
			Assert.NotSame(first, form.mySudoku);
			Assert.Equal("", square(0,0).Text);
			Assert.Equal(form.NORMAL_COLOR, square(0,0).ForeColor);
			Assert.Equal(0, form.mySudoku.table[0,0]);
		}

		[Fact]
		public void EnteringANumberShowsItAndTakesItFromTheMenusOfItsRowColumnAndBoxUntilChanged()
		{
			press("newGame");
			choose(0,0,5);
			Assert.Equal("5", square(0,0).Text);
			Assert.Equal(form.SELECTED_COLOR, square(0,0).ForeColor);
			Assert.Equal(5, form.mySudoku.table[0,0]);
			Assert.True(form.mySudoku.selected[0,0]);
			Assert.DoesNotContain(5, offered(0,1));
			Assert.DoesNotContain(5, offered(8,0));
			Assert.DoesNotContain(5, offered(2,2));
			Assert.Contains(5, offered(8,8));
			choose(8,0,3);
			// A square's own value stays in its own menu.
			Assert.Contains(5, offered(0,0));

			choose(0,0,7);
			Assert.Contains(5, offered(0,1));
			Assert.DoesNotContain(7, offered(0,1));

			choose(0,0,0);
			Assert.Equal("", square(0,0).Text);
			Assert.Equal(form.NORMAL_COLOR, square(0,0).ForeColor);
			Assert.Equal(0, form.mySudoku.table[0,0]);
			Assert.False(form.mySudoku.selected[0,0]);
			Assert.Equal(Enumerable.Range(0, 10), offered(0,1));
		}

		[Fact]
		public void CheckGameFindsIncompleteValidAndEachKindOfContradiction()
		{
			press("newGame");
			Assert.Equal(2, (int)call("verifyGame"));
			Assert.Equal(1, verifyWith(valid));
			// valid(4,5) is 1, so row 4 holds two 1s.
			Assert.Equal(0, verifyWith((r, c) => r == 4 && c == 4 ? valid(4,5) : valid(r,c)));
			// Every row is 1..9 but each column repeats one value.
			Assert.Equal(0, verifyWith((r, c) => c + 1));
			// Rows and columns are valid, but the top-left box holds 2 at both (1,0) and (0,1).
			Assert.Equal(0, verifyWith((r, c) => (r + c) % 9 + 1));
		}

		[Fact]
		public void SolveGameFillsAValidBoardKeepingEntriesThenShowsTheNextOne()
		{
			press("newGame");
			choose(0,0,5);
			choose(4,4,2);
			press("solveGame");
			Assert.False(field<Button>("checkGame").Enabled);
			// The table is copied because the second solve changes it.
			int[,] solution = (int[,])form.mySudoku.table.Clone();
			for(int r=0;r<9;r++)
				for(int c=0;c<9;c++)
					Assert.Equal(solution[r,c].ToString(), square(r,c).Text);
			Assert.Equal(1, (int)call("verifyGame"));
			Assert.Equal(5, solution[0,0]);
			Assert.Equal(2, solution[4,4]);

			press("solveGame");
			Assert.Equal(1, (int)call("verifyGame"));
			Assert.NotEqual(solution, form.mySudoku.table);
			Assert.Equal(5, form.mySudoku.table[0,0]);
			Assert.Equal(2, form.mySudoku.table[4,4]);
		}

		[Fact]
		public void SolveFindsNoSolutionWhenASquareHasNoNumberLeft()
		{
			press("newGame");
			// Row 0 gets 1..8 in columns 1..8, which leaves only 9 for (0,0); the 9 at (1,1) in
			// the same box removes that too.
			for(int c=1;c<9;c++)
				choose(0,c,c);
			choose(1,1,9);
			Assert.False(form.mySudoku.findNextSolution());
		}
	}
}
