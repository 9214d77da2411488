/*
 * Shows a modal message dialog made of a label holding the text, an info picture, and buttons
 * built by ButtonService for a MessageBoxButtons value. Appearance settings live in static fields,
 * so the static setters affect every dialog created afterwards. The underscore-prefixed instance
 * setters change the shared setting and also update the dialog they are called on. Show builds the
 * form, centres it, runs it modally and disposes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

internal class InfoForm : CapturedForm
{
	private Label label;
	private System.Collections.ArrayList list;
	private MoveControlService mcsForm, mcsLabel, mcsImage;

	//====================================================================

	static double opacity = 1.0;
	static bool   gradientBack, commonColors, systemColors;
	static FlatStyle   buttonStyle = FlatStyle.Popup;
	static BorderStyle textBorder = BorderStyle.FixedSingle;
	static FormBorderStyle formBorder = FormBorderStyle.None;

	static Color txtBack = SystemColors.ControlLightLight;
	static Color txtFore = SystemColors.ControlText;
	static Color dlgFore = SystemColors.ControlText;
	static Color dlgBack = SystemColors.Control;
	static Color dlgEdge;
	static Font infoFont;

	/// <summary>
	/// Static initializers run in text order, so this one assigns icon first; the later icon
	/// declaration has no initializer and keeps that value.
	/// </summary>
	static Image image = ( icon = GetIcon( "Info" ) ).ToBitmap();
	static Icon  icon;
	//====================================================================

	public static bool AskFor( string text )
	{
			// Returns true only for the Yes button; any other result counts as no.
			return Show( text, " Инфо ", MessageBoxButtons.YesNo ) == DialogResult.Yes;
	}

	public static DialogResult Show( string text )
	{
			return Show( text, " Инфо ", MessageBoxButtons.OK );
	}

	public static DialogResult Show( string text,
		string caption, MessageBoxButtons buttons )
	{
		if( Program.MainForm != null )
		{
			Program.MainForm.Activate();
		}

		using( InfoForm form = new InfoForm( text, caption, buttons ) )
			return Common.CenterToScreen( form ).ShowDialog();
	}
	//====================================================================

	public InfoForm( string text,
		string caption, MessageBoxButtons buttons )
	{
		this.Icon = icon;
		this.Text = caption;

		Opacity = opacity;
		LeadIt = false;
		AlignToGrid = false;
		CaptureBySize = false;

		// The shared color-source choices are copied when the form is built; later changes reach
		// an open dialog only through the underscore setters.
		fromSystem	= systemColors;
		fromCommon	= commonColors;
		gradiented	= gradientBack;

		int margins = this.FontHeight;

		Label label = this.label = new Label();
		label.Parent = this;
		label.AutoSize = false;

		label.UseMnemonic = false;
		label.Font = infoFont;
		label.Text = text;
		label.Top = label.Left = margins;
		label.BorderStyle = textBorder;
		label.TextAlign = ContentAlignment.MiddleCenter;

		Label picture = new Label();
		picture.Parent = this;
		picture.Image  = image;
		picture.Size   = image.Size;

		picture.Left   = margins;
		// The picture sits one margin above the bottom and is anchored there, so it follows the
		// height that AssignClientSize sets later.
		picture.Top    = ClientSize.Height - margins - image.Height;
		picture.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

		// The enum name, such as "YesNo", selects the buttons, and Local.GetButtonLabel then
		// replaces their texts.
		list = ButtonService.AddButtons( buttons.ToString(), this );

		ApplyButtonsLabel();
		ApplyButtonsStyle();

		mcsForm = new MoveControlService( this );
		mcsLabel = new MoveControlService( label );
		mcsImage = new MoveControlService( picture );

		// A manual start position keeps the placement that Common.CenterToScreen gives in Show.
		this.StartPosition = FormStartPosition.Manual;

		FormBorderStyle = formBorder;
		EdgesColor = dlgEdge;

		AssignClientSize();
		ResetColors();
	}

	public override void ResetColors()
	{
		BackColor = GetBackColor( dlgBack );
		ForeColor = GetTextColor( dlgFore );

		label.BackColor = GetLightColor( txtBack );
		label.ForeColor = GetBlackColor( txtFore );
	}
	//====================================================================

	protected override void OnLoad( EventArgs ea )
	{
		base.OnLoad( ea );
		AssignClientSize();
	}
	//====================================================================

	public static double InfoOpacity
	{
	set
	{
		opacity = value;
	}}
	
	public static Color BoundsColor
	{
		set
		{
			dlgEdge = value;
		}
	}	

	public static Color Background
	{
		set
		{
			dlgBack = value;
		}
	}

	public static Color Foreground
	{
		set
		{
			dlgFore = value;
		}
	}

	public static Color InfoBack
	{
		set
		{
			txtBack = value;
		}
	}

	public static Color InfoText
	{
		set
		{
			txtFore = value;
		}
	}

	public static bool ColorsSystem
	{
		set
		{
			systemColors = value;
		}
	}
	
	public static bool ColorsCommon
	{
		set
		{
			commonColors = value;
		}
	}

	public static bool GradientBack
	{
		set
		{
			gradientBack = value;
		}
	}

	public static Font InfoFont
	{
		set
		{
			Common.SetFont( ref infoFont, value );
		}
	}

	public static FlatStyle ButtonStyle
	{
		set
		{
			buttonStyle = value;
		}
	}

	public static BorderStyle TextBorder
	{
		set
		{
			textBorder = value;
		}
	}

	public static FormBorderStyle FormBorder
	{
		set
		{
			formBorder = value;
		}
	}
	//====================================================================

	public Color _EdgesColor
	{
	set
	{
		dlgEdge = value;
		BoundsColor = dlgEdge;
		EdgesColor = dlgEdge;
		Invalidate();
	}}

	public Color _Background
	{
	set
	{
		dlgBack = value;
		ResetColors();
	}}

	public Color _Foreground
	{
	set
	{
		dlgFore = value;
		ResetColors();
	}}

	public Color _InfoBack
	{
	set
	{
		txtBack = value;
		ResetColors();
	}}

	public Color _InfoText
	{
	set
	{
		txtFore = value;
		ResetColors();
	}}

	public bool _FromCommon
	{
		set
		{
			FromCommon = commonColors = value;
			ResetColors();
		}
	}
	
	public bool _FromSystem
	{
		set
		{
			FromSystem = systemColors = value;
			ResetColors();
		}
	}

	public bool _InGradient
	{
	set
	{
		this.Gradiented = gradientBack = value;
		Invalidate();
	}}

	public FlatStyle _ButtonStyle
	{
	set
	{
		ButtonStyle = value;
		ApplyButtonsStyle();
	}}
	
	public BorderStyle _TextBorder
	{
	set
	{
		// Updates both the shared default and this dialog's label.
		label.BorderStyle = textBorder = value;
	}}

	public FormBorderStyle _FormBorder
	{
	set
	{
		SetFormBorder( formBorder = value );
		OnMove( null );
	}}
	
	public double _Opacity
	{
	set
	{
		Opacity = opacity = value;
	}}

	public Font _InfoFont
	{
	set
	{
		// A null font is ignored, leaving the current font and size.
		if( value != null )
		{
			InfoFont = value;
			label.Font = infoFont;
			AssignClientSize();
		}
	}}
	//====================================================================

	private void ApplyButtonsStyle()
	{
		System.Collections.IEnumerator ie = list.GetEnumerator();
		while( ie.MoveNext() )
		{
			((Button)ie.Current).FlatStyle = buttonStyle;
		}
	}

	private void ApplyButtonsLabel()
	{
		System.Collections.IEnumerator ie = list.GetEnumerator();
		while( ie.MoveNext() )
		{
			Button button = (Button)ie.Current;
			button.Text = Local.GetButtonLabel( button.Text );
		}
	}
	//====================================================================

	private void AssignClientSize()
	{
		// The label is sized to its text plus two margins each way, and the form then fits both it
		// and the button row. Example: with FontHeight 13, text measuring 200×40, buttons 250 wide
		// and a 32-pixel image, the label is 226×66. The client size is max(252, 308) = 308 by 66
		// + 65 = 131, and the label is widened to 282.
		int margins = this.FontHeight;
		int spaceOut = margins * 2;

		label.Size = Size.Add( Common.GetSize( label, label.Text ), new Size( spaceOut, spaceOut ) );

		this.ClientSize = new Size( Math.Max( label.Width + spaceOut, ButtonService.TotalWidth + image.Width + spaceOut ), label.Height + ( margins * 5 ) );
		label.Width = ClientSize.Width - spaceOut;
	}
}
