using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
 
namespace Sudoku {
	/*** This is the Main Window, it is also the controller of the game. It also handles events generated from View which
	//  is the SudokuLabel.
	//  It uses the following members:
	//  1. sudokuLabel, which is the view for the game(when user plays)
	//  2. mySudoku, which is the model. It has internal representation 2d integer matrix
	//  3. splash is true if game is not started, which is the starting stage.
	//  4. gameDesign is true is user is partially desigining a game (e.g. placing some from and some other to solver)
	***/

	public class Form2 : System.Windows.Forms.Form
	{
		public SudokuModel mySudoku;

		private MyLabel [,] sudokuLabels;
		private int mySize = 48;
		private int mySpacing = 8;
		private System.Windows.Forms.Button newGame = new Button();
		private System.Windows.Forms.Button solveGame = new Button();
		private System.Windows.Forms.Button checkGame = new Button();
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private bool splash;
		private bool gameDesign;		
		public Color NORMAL_COLOR = Color.Black;
		public Color SELECTED_COLOR = Color.Red;

		public int rowClick;
		public int colClick;

		private int[,] baseRed = {{220,213,220},{160,230,235},{180,175,230}};
		private int[,] baseGreen = {{220,213,200},{200,210,225},{190,195,210}};
		private int[,] baseBlue = {{180,203,180},{190,230,235},{220,170,200}};

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form2()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			myInitializeComponent();
			splash = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Trebuchet MS", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Aquamarine;
			this.label1.Location = new System.Drawing.Point(40, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(344, 80);
			this.label1.TabIndex = 0;
			this.label1.Text = "5ud0ku";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Comic Sans MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.Gainsboro;
			this.label2.Location = new System.Drawing.Point(48, 104);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(344, 352);
			this.label2.TabIndex = 1;
			this.label2.Text = "Press New Game to Start";
			// 
			// Form2
			// 			
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(434, 568);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "Form2";
			this.Text = "5ud0ku";
			this.Load += new System.EventHandler(this.Form2_Load);
			this.ResumeLayout(false);

		}
		#endregion
		
		private void myInitializeComponent()
		{	
			this.StartPosition = FormStartPosition.CenterScreen;
			label2.Text = "Version 1.0.0\n11 August,2006\n\nPress New Game to Start a New Game.\n\nInitially All squares are blank.\nRight Click on any square to put any number there.\n\nYou can fill all squares by yourself and then check by pressing Check Game.\nOr You can let computer solve it for you, by pressing solve game\nEnjoy your 5ud0kuing.\n\nDeveloped By\nJohn Doe\nhttp://puzzles.example\n\nSend FeedBacks to:\nfeedback@puzzles.example\n";
			int r,c,i,j,rs,cs;
			
			sudokuLabels = new MyLabel[9,9];					
			
			int cnum=0;

			this.SuspendLayout();
			this.ClientSize = new System.Drawing.Size(mySize*9+ mySpacing*4,  mySize*9+ 
				mySpacing*4 + mySpacing*2 + mySize);
			
			

			for(r = 0;r<9;r++)
			{
				for(c = 0;c<9;c++)
				{
					//determine the parent for this label
					rs = r/3;
					cs = c/3;

					sudokuLabels[r,c] = new MyLabel();					
					sudokuLabels[r,c].row = r;
					sudokuLabels[r,c].col = c;
					sudokuLabels[r,c].BackColor = Color.FromArgb(baseRed[rs,cs], baseGreen[rs,cs],baseBlue[rs,cs] );
					sudokuLabels[r,c].BaseColor = Color.FromArgb(baseRed[rs,cs], baseGreen[rs,cs],baseBlue[rs,cs] );
					sudokuLabels[r,c].HighColor = Color.FromArgb(255,255,255);
					
					sudokuLabels[r,c].BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
					sudokuLabels[r,c].Font = new System.Drawing.Font("Century Gothic", 30.25F, FontStyle.Bold);
					sudokuLabels[r,c].ForeColor = NORMAL_COLOR;
					
					sudokuLabels[r,c].Size = new System.Drawing.Size(mySize, mySize);
					
					//fix position
					j =  rs*3*mySize + (1+rs)*mySpacing + (r-3*rs)*mySize;
					i = cs*3*mySize + (1+cs)*mySpacing + (c-3*cs)*mySize;					
					
					sudokuLabels[r,c].Location = new System.Drawing.Point(i,j);
					sudokuLabels[r,c].TabIndex = cnum++;
					sudokuLabels[r,c].Visible = false;
					sudokuLabels[r,c].Click +=new EventHandler(sudokuLabelClick);
					sudokuLabels[r,c].MouseEnter +=new EventHandler(sudokuLabelMouseEnter);
					this.Controls.Add(sudokuLabels[r,c]);
				}
			}



			int newLoc = 4*mySpacing + 9*mySize;


			// newGame
			this.newGame.Location = new System.Drawing.Point(mySpacing, newLoc);
			this.newGame.Size = new System.Drawing.Size(3*mySize, mySize);
			this.newGame.TabIndex = 0;
			this.newGame.Text = "New Game";
			this.newGame.BackColor = Color.Black;
			this.newGame.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular);
			this.newGame.ForeColor = Color.FromArgb(255,255,128); //LEMON
			this.newGame.Click += new System.EventHandler(this.newGame_Click);

			// checkGame
			this.checkGame.Location = new System.Drawing.Point(mySize*3+ mySpacing*2, newLoc);
			this.checkGame.Size = new System.Drawing.Size(3*mySize, mySize);
			this.checkGame.TabIndex = 0;
			this.checkGame.Text = "Check Game";
			this.checkGame.BackColor = Color.Black;
			this.checkGame.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular);
			this.checkGame.ForeColor = Color.FromArgb(255,255,128); //LEMON
			this.checkGame.Click += new System.EventHandler(this.checkGame_Click);

			// solveGame
			this.solveGame.Location = new System.Drawing.Point(mySize*6+ mySpacing*3, newLoc);
			this.solveGame.Size = new System.Drawing.Size(3*mySize, mySize);
			this.solveGame.TabIndex = 0;
			this.solveGame.Text = "Solve Game";
			this.solveGame.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular);
			this.solveGame.ForeColor = Color.FromArgb(255,255,128);
			this.solveGame.Click += new System.EventHandler(this.solveGame_Click);

			//more settings
			this.checkGame.Visible = false;
			this.solveGame.Visible = false;

			this.Controls.Add(this.newGame);
			this.Controls.Add(this.checkGame);
			this.Controls.Add(this.solveGame);
			this.ResumeLayout(false);
		}


		[STAThread]
		static void Main() 
		{
			Application.Run(new Form2());
		}

		private void sudokuLabelClick(object sender, EventArgs e)
		{
			this.rowClick = ((MyLabel)sender).row;
			this.colClick = ((MyLabel)sender).col;

		}

		private void sudokuLabelMouseEnter(object sender, EventArgs e)
		{
			//only makes sense during game design	        
			if(!gameDesign)
				return;

			int row = ((MyLabel)sender).row;
			int col = ((MyLabel)sender).col;

			if(sudokuLabels[row,col].dirty == true)
				setUpMenuFor(row,col);
		}

		private void Form2_Load(object sender, System.EventArgs e)
		{
		
		}

		private void newGame_Click(object sender, System.EventArgs e)
		{
			gameDesign =true;
			this.solveGame.Enabled = true;
			this.checkGame.Enabled = true;

			// create a new sudoku model
			this.mySudoku = new SudokuModel();

			// Solve and Check stay hidden until the first New Game, so mySudoku is set before they
			// can be used.
			if(splash)
			{
				splash = false;
				checkGame.Visible = true;
				solveGame.Visible = true;
				label1.Visible = false;
				label2.Visible = false;
				for(int r=0;r<9;r++)
					for(int c=0;c<9;c++)
						sudokuLabels[r,c].Visible = true;
			}

			for(int r=0;r<9;r++)
			{
				for(int c=0;c<9;c++)
				{
					sudokuLabels[r,c].Text = "";
					int i;

					ContextMenu myMenu = new ContextMenu();
					for(i=0;i<=9;i++)
					{
						myMenu.MenuItems.Add(new SudokuChoice(i.ToString(),i, new EventHandler(this.choiceClicked)));

					}

					sudokuLabels[r,c].ContextMenu = myMenu;
					sudokuLabels[r,c].ForeColor = NORMAL_COLOR;

				}
			}
			
		}

		private void setUpMenuFor(int r,int c)
		{
			int i;
			ContextMenu myMenu = new ContextMenu();
			for(i=0;i<=9;i++)
			{
				if(mySudoku.tentative[r,c,i] > 0)
					myMenu.MenuItems.Add(new SudokuChoice(i.ToString(),i, new EventHandler(this.choiceClicked)));
			}

			sudokuLabels[r,c].dirty = false;
			sudokuLabels[r,c].ContextMenu = myMenu;


		}

		/// <summary>
		/// rowClick and colClick must already have been set by the label Click handler for this
		/// cell.
		/// </summary>
		private void choiceClicked(object sender, EventArgs e)
		{
			int r= this.rowClick;
			int c = this.colClick;
			int val = ((SudokuChoice)sender).getValue();
			sudokuLabels[r,c].Text = (val == 0)?"": val.ToString();

			if(mySudoku.table[r,c] == val)
				return;//no change

			// The old value's constraint is released before the new value is stored and applied,
			// so filter calls stay paired.
			if(mySudoku.table[r,c] != 0)
				mySudoku.filter(r,c,1);
			
			mySudoku.table[r,c] = val;


			if(val == 0)
			{
				mySudoku.selected[r,c] = false;
				sudokuLabels[r,c].ForeColor = NORMAL_COLOR;
			}else
			{
				mySudoku.selected[r,c] = true;
				sudokuLabels[r,c].ForeColor = SELECTED_COLOR;
				mySudoku.filter(r,c,-1);
				
			}

			// Top-left of the 3x3 box, e.g. r=5 gives (5/3)*3 = 3.
			int deltar = (r/SudokuModel.sqrtN)*SudokuModel.sqrtN;
			int deltac = (c/SudokuModel.sqrtN)*SudokuModel.sqrtN;

			int i;
			// Marks the row, column and box peers so their menus are rebuilt from tentative on the
			// next mouse enter.
			for(i=0;i<SudokuModel.n;i++)
			{
				
				if(i != c)
					this.sudokuLabels[r,i].dirty = true;

				if(i != r)
					this.sudokuLabels[i,c].dirty = true;
				
			}
			
			for(i=0;i<SudokuModel.sqrtN;i++)
			{
				for(int j=0;j<SudokuModel.sqrtN;j++)
				{
					// Cells in the same row or column were already marked by the loop above.
					if(deltar+i != r && deltac+j != c)
						this.sudokuLabels[deltar+i,deltac+j].dirty = true;
				}
			}
		}

		/// <summary>
		/// Returns 0 for a contradiction, 1 when solved, 2 when some cell is still empty.
		/// </summary>
		private int verifyGame()
		{
			int r,c;
			
			bool [] found = new bool[10];
			//first horizontal check
			for(r=0;r<9;r++)
			{
				for(c=1;c<=9;c++)
					found[c] = false;
				
				for(c = 0;c<9;c++)
				{
					if(mySudoku.table[r,c] == 0)
						return 2;//incomplete
					
					found[mySudoku.table[r,c]] = true;
				}

				for(c=1;c<=9;c++)
				{
					if(!found[c])
						return 0;//contradiction
				}

			}

			//another contradiction check	
			for(c=0;c<9;c++)
			{
				for(r=1;r<=9;r++)
					found[r] = false;
				
				// No zero check is needed here, as the row pass has already returned on any empty
				// cell.
				for(r = 0;r<9;r++)
					found[mySudoku.table[r,c]] =true;
				
				for(r=1;r<=9;r++)
				{
					if(!found[r])
						return 0;//contradiction
				}

			}

			//3x3 check
			for(r=0;r<3;r++)
			{
				for(c=0;c<3;c++)
				{					
					for(int i=1;i<=9;i++)
						found[i] = false;

					for(int i=0;i<3;i++)
					{
						for(int j=0;j<3;j++)
						{
							found[mySudoku.table[i+r*3,j+c*3]] = true;
						}
					}

					for(int i=1;i<=9;i++)
					{
						if(!found[i])
							return 0;//contradiction
					}

				}
			}
			//all good
			return 1;

		}

		private void checkGame_Click(object sender, System.EventArgs e)
		{
			switch(verifyGame())
			{
				case 0:
					MessageBox.Show("Sorry! Contradicting Setup","Sorry");
					break;
				case 1:
					MessageBox.Show("Congratulations! You successfully made a sudoku arrangement","Congates");
					break;
				case 2:
					MessageBox.Show("Still Incomplete","Incomplete");
					break;
			}
		}

		/// <summary>
		/// Each press shows the next solution; once solving starts, menus are removed and design
		/// mode ends.
		/// </summary>
		private void solveGame_Click(object sender, System.EventArgs e)
		{
			if(this.gameDesign)
			{
                this.checkGame.Enabled = false;
				gameDesign = false;
			}

			if(mySudoku.findNextSolution())
			{
				for(int r=0;r<9;r++)
				{
					for(int c=0;c<9;c++)
					{
						sudokuLabels[r,c].Text =mySudoku.table[r,c].ToString();
						sudokuLabels[r,c].ContextMenu = null;
					}
				}
			}
			else
				MessageBox.Show(this, "Sorry no more solution");

		}

		private void label2_Click(object sender, System.EventArgs e)
		{
		
		}



	}

	/** This represents the Model. it contains the variuos sudoku data.
	// To represent this data, we use an integer matrix called table
	// further to represent domain constraints, we use another matrix tentative
	// This class can find only one solution - if there are multiple.    
	// Given a selected sudoku label by a user's mouse over and right click, 
	// we can generate a context menu but choose only the domain choices
	// The context menu choices are called SudokuChoices
	***/

	public partial class SudokuModel
	{
		public const int n = 9;
		public const int sqrtN = 3;
		
		public SudokuModel()
		{
			init();
		}

		public int[,] table = new int [n,n];
		/// <summary>
		/// The last index is the value 0..9; a count above zero means the value is still allowed.
		/// </summary>
		public int[,,] tentative = new int[n,n,10];

		private int[] stack = new int[STACKSIZE];

		/// <summary>
		/// At most one pair per cell plus one pending pair is held, 81*2+2 = 164 ints.
		/// </summary>
		public const int STACKSIZE = 1000;
		private int sp = 0;
		private void init()
		{
			sp = 0;
			for(int r=0;r<n;r++)
			{
				for(int c=0;c<n;c++)
				{
					table[r,c] = 0;
					for(int num = 0;num<=n;num++)
						tentative[r,c,num] = 1;
				}
			}
		}



		public bool [,] selected = new bool[n,n];
		/// <summary>
		/// Pushes the following cell, wrapping from column 8 to column 0 of the next row; row n
		/// marks the end.
		/// </summary>
		private void callNext(int i, int j)
		{

			if(j == 8)
			{
				stack[sp++] = 0;
				stack[sp++] = i+1;
			}else
			{
				stack[sp++] = j+1;
				stack[sp++] = i;
			}

		}

		/// <summary>
		/// Depth-first search over cells in row-major order, kept on an explicit stack of (col,
		/// row) pairs pushed col first, so each pop yields row then col. A true return leaves the
		/// stack in place, so the next call resumes from the last filled cell and yields the next
		/// solution. A false return leaves sp at 0, so a later call starts over from cell (0,0).
		/// </summary>
		public bool findNextSolution()
		{
			
			if(sp<=0)
			{				
				stack[sp++] = 0;
				stack[sp++] = 0;
			}

			while(sp > 0)
			{
				int r = stack[--sp];
				int c = stack[--sp];

				// Row n is only pushed after the last cell, so every cell now holds a value.
				if(r == n)
					return true;//we have found one

				// User-selected cells are never pushed for retry, so backtracking skips over them.
				if(selected[r,c])
				{
					callNext(r,c);
					continue;
				}else
				{
					
					int num = table[r,c];
					// A cell popped with a value is being retried: its value is released before
					// the next larger one is tried.
					if(num != 0)//remove
					{
						filter(r,c,1);
						table[r,c] = 0;
					}

					for(num=num+1;num<=n;num++)
					{
						if(tentative[r,c,num] > 0)
							break;//picked one
					}

					// If no value fits, nothing is pushed, so the next pop backtracks to the
					// previous filled cell.
					if(num <= n)// we found one shall we start filtering?
					{
					
						table[r,c] = num;
						filter(r,c,-1);
						stack[sp++] = c;
						stack[sp++] = r;
						callNext(r,c);

					}//else nothing found.	

				}
			}



			return false;//nothing found
		}
	}

	/*** This represents a SudokuModel cell position. We need some informations, so I modify the default Label.
	// I used BaseColor and HighColor to make it look better.
	***/
	public class MyLabel: Label
	{
		public Color BaseColor;
		public int row;
		public int col;
		public Color HighColor;
		public bool dirty;

		public MyLabel()
		{
			dirty = true;
			BaseColor = this.BackColor;
			HighColor = this.BackColor;

			this.MouseEnter +=new EventHandler(myMouseEnter);
			this.MouseLeave +=new EventHandler(myMouseLeave);



		}

		private void myMouseEnter(Object sender, EventArgs e)
		{
			this.BackColor = HighColor;
			
		}

		private void myMouseLeave(Object sender, EventArgs e)
		{
			this.BackColor = BaseColor;
			
		}


	}

	// This represents a menu item of integer choice
	public class SudokuChoice:MenuItem
	{
		public SudokuChoice(string txt, int value, EventHandler onClick):base(txt, onClick)
		{
			myValue = value;
		}

		public int getValue()
		{
			return myValue;
		}
		public void setValue(int value)
		{
			myValue = value;
		}

		private int myValue ;
	}

}
