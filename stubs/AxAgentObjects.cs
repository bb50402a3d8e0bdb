/*
 * Stand-in for AxAgentObjects, the Windows Forms wrapper of the Microsoft Agent ActiveX control.
 * Mono's AxHost hosts no ActiveX, so the control is a plain Control that holds the characters.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace AxAgentObjects
{
	public class AxAgent : Control, ISupportInitialize
	{
		private AgentObjects.AgentCharacters characters = new AgentObjects.AgentCharacters();

		public AxHost.State OcxState { get; set; }

		public AgentObjects.AgentCharacters Characters
		{
			get { return characters; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
