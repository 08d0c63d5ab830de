using UnityEngine;

/// <summary>
/// How each state of a sphere in the experiment sets its colour and outline. Render passes the
/// node's default colour in both colours, a zero thickness, and a modulation in 0..1 that follows
/// a sine wave, so the outlines of the pulsing states throb.
/// </summary>
public partial class CsaExpGeometryProvider
{
		/// <summary>
		/// NORMAL keeps the default colour with no outline; VISITED dims it; EXCITED (the choices
		/// from the current node) pulses its outline; OVER, SELECTED, BEGIN, END and SALIENT get a
		/// colour and outline of their own, OVER and SALIENT pulsing.
		/// </summary>
		void ApplyVisualState(SphereVisualStates state, ref Color _color, ref float _outlineThickness, ref Color _outlineColor, float modulation)
		{
			switch (state) {
			case SphereVisualStates.NORMAL:
				_outlineThickness = 0f;
				break;
			case SphereVisualStates.VISITED:
				_color = _color * 0.4f;
				_outlineColor = new Color(0.5f, 0.5f, 0.5f);
				_outlineThickness = 0.002f;
				break;
			case SphereVisualStates.EXCITED:
				_outlineColor = Color.white;
				_outlineThickness = 0.004f * modulation;
				break;
			case SphereVisualStates.OVER:
				_color = new Color(0.72f, 0.72f, 1f);
				_outlineColor = Color.white;
				_outlineThickness = 0.006f * modulation;
				break;
			case SphereVisualStates.SELECTED:
				_color = Color.white;
				_outlineColor = Color.white;
				_outlineThickness = 0.006f;
				break;
			case SphereVisualStates.BEGIN:
				_color = Color.green;
				_outlineColor = Color.green;
				_outlineThickness = 0.005f;
				break;
			case SphereVisualStates.END:
				_color = Color.red;
				_outlineColor = Color.red;
				_outlineThickness = 0.005f;
				break;
			case SphereVisualStates.SALIENT:
				_color = Color.yellow;
				_outlineColor = Color.yellow;
				_outlineThickness = 0.006f * modulation;
				break;
			}
		}
}
