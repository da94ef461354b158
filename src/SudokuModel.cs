namespace Sudoku {
	public partial class SudokuModel
	{
		// adds delta to the domain count of table[r,c]'s value in every other square
		// of the row, the column and the box of (r,c)
		public void filter(int r, int c, int delta)
		{
			int val = table[r,c];
			for(int x=0;x<n;x++)
			{
				for(int y=0;y<n;y++)
				{
					if(x == r && y == c)
						continue;

					// Same box when both coordinates share the quotient by sqrtN, e.g. (4,7),(5,6)
					// with sqrtN 3.
					if(x == r || y == c || (x/sqrtN == r/sqrtN && y/sqrtN == c/sqrtN))
						tentative[x,y,val] += delta;
				}
			}
		}
	}
}
