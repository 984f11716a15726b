/*
 * Text box whose automation peer is a plain FrameworkElementAutomationPeer instead of the usual
 * text-box peer.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace JaltaVan
{
    class MyTextBox : TextBox
    {

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new FrameworkElementAutomationPeer(this);
        }
    }
}
