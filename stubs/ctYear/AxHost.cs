// Stand-in for System.Windows.Forms.AxHost as the AxYEARLib wrapper (AxctYear) uses it. Mono's AxHost
// can host no ActiveX control, so this base puts the managed year control (ctYearControl) in its place:
// it attaches it as the wrapper's ocx, connects the wrapper's event sink to it and converts colours and fonts.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxYEARLib
{
	public class AxHost : Control, ISupportInitialize
	{
		public delegate void AboutBoxDelegate();

		public enum ActiveXInvokeKind { MethodInvoke, PropertyGet, PropertySet }

		public class InvalidActiveXStateException : Exception
		{
			public InvalidActiveXStateException(string name, ActiveXInvokeKind kind)
				: base(kind + " of " + name + ": the control is not attached") { }
		}

		/// <summary>Connects a _DYearEvents sink to the year control until Disconnect.</summary>
		public class ConnectionPointCookie
		{
			private ctYearControl source;

			public ConnectionPointCookie(object source, object sink, Type eventInterface)
			{
				this.source = (ctYearControl)source;
				this.source.Sink = (YEARLib._DYearEvents)sink;
			}

			public void Disconnect()
			{
				source.Sink = null;
			}
		}

		private ctYearControl ocx;
		private AboutBoxDelegate aboutBox;

		protected AxHost(string clsid)
		{
			ocx = new ctYearControl();
			ocx.Dock = DockStyle.Fill;
			Controls.Add(ocx);
			AttachInterfaces();
			CreateSink();
		}

		public void BeginInit() { }

		public void EndInit() { }

		protected object GetOcx() { return ocx; }

		protected virtual void AttachInterfaces() { }

		protected virtual void CreateSink() { }

		protected virtual void DetachSink() { }

		protected bool PropsValid() { return ocx != null; }

		protected void SetAboutBoxDelegate(AboutBoxDelegate d) { aboutBox = d; }

		/// <summary>Control.Enabled is not virtual; the wrapper overrides this one.</summary>
		public new virtual bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		protected static Color GetColorFromOleColor(uint color) { return ColorTranslator.FromOle((int)color); }

		protected static uint GetOleColorFromColor(Color color) { return (uint)ColorTranslator.ToOle(color); }

		protected static object GetIFontFromFont(Font font) { return font == null ? null : new OleFont(font); }

		protected static Font GetFontFromIFont(object font) { return OleFont.ToFont((stdole.Font)font); }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				DetachSink();
			base.Dispose(disposing);
		}
	}

	/// <summary>A managed stdole.StdFont (the OLE font the year control's font properties take).</summary>
	internal class OleFont : stdole.StdFont
	{
		public OleFont(Font f)
		{
			Name = f.Name; Size = (decimal)f.SizeInPoints; Bold = f.Bold; Italic = f.Italic;
			Underline = f.Underline; Strikethrough = f.Strikeout; Weight = (short)(f.Bold ? 700 : 400); Charset = f.GdiCharSet;
		}

		public string Name { get; set; }
		public decimal Size { get; set; }
		public bool Bold { get; set; }
		public bool Italic { get; set; }
		public bool Underline { get; set; }
		public bool Strikethrough { get; set; }
		public short Weight { get; set; }
		public short Charset { get; set; }
		public event stdole.FontEvents_FontChangedEventHandler FontChanged;

		public static Font ToFont(stdole.Font f)
		{
			if (f == null)
				return null;
			FontStyle style = (f.Bold ? FontStyle.Bold : 0) | (f.Italic ? FontStyle.Italic : 0)
				| (f.Underline ? FontStyle.Underline : 0) | (f.Strikethrough ? FontStyle.Strikeout : 0);
			return new Font(f.Name, (float)f.Size, style);
		}
	}
}
