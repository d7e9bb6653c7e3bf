using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace EPdate
{
	public class FRMRES : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picDateMath;
		private System.Windows.Forms.PictureBox picDateDiff;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FRMRES()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
            this.picDateMath = new System.Windows.Forms.PictureBox();
            this.picDateDiff = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picDateMath
            // 
            this.picDateMath.Image = ((System.Drawing.Image)(resources.GetObject("picDateMath.Image")));
            this.picDateMath.Location = new System.Drawing.Point(22, 27);
            this.picDateMath.Name = "picDateMath";
            this.picDateMath.Size = new System.Drawing.Size(49, 40);
            this.picDateMath.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picDateMath.TabIndex = 0;
            this.picDateMath.TabStop = false;
            // 
            // picDateDiff
            // 
            this.picDateDiff.Image = ((System.Drawing.Image)(resources.GetObject("picDateDiff.Image")));
            this.picDateDiff.Location = new System.Drawing.Point(47, 93);
            this.picDateDiff.Name = "picDateDiff";
            this.picDateDiff.Size = new System.Drawing.Size(49, 40);
            this.picDateDiff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picDateDiff.TabIndex = 1;
            this.picDateDiff.TabStop = false;
            // 
            // FRMRES
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.picDateDiff);
            this.Controls.Add(this.picDateMath);
            this.Name = "FRMRES";
            this.Text = "FRMRES-EPDate";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
