/*
 * Finds text in a WPF flow document and replaces it with styled text, walking text pointers
 * forward from the given start until the content ends.
 */
using System;

namespace JaltaVan {
    public partial class PageAjouterFormulaire : System.Windows.Controls.Page, System.Windows.Markup.IComponentConnector {
        private void ChercheExpression(System.Windows.Documents.TextPointer index, string chaine, string remplacement) {
            for (; index != null; index = index.GetNextContextPosition(System.Windows.Documents.LogicalDirection.Forward)) {
                if (index.GetPointerContext(System.Windows.Documents.LogicalDirection.Forward) == System.Windows.Documents.TextPointerContext.Text) {
                    // Searches only the current run, so a match split across differently formatted
                    // runs is missed, and only the first match in each run is replaced.
                    int e = index.GetTextInRun(System.Windows.Documents.LogicalDirection.Forward).IndexOf(chaine);
                    if (e >= 0) {
                        System.Windows.Documents.TextPointer s = index.GetPositionAtOffset(e);
                        System.Windows.Documents.TextPointer f = s.GetPositionAtOffset(chaine.Length);
                        // Setting Text swaps in the replacement; the next two calls then make just
                        // that text blue and underlined.
                        System.Windows.Documents.TextRange u = new System.Windows.Documents.TextRange(s, f){Text = remplacement};
                        u.ApplyPropertyValue(System.Windows.Documents.TextElement.ForegroundProperty, System.Windows.Media.Brushes.Blue);
                        u.ApplyPropertyValue(System.Windows.Controls.TextBlock.TextDecorationsProperty, System.Windows.TextDecorations.Underline);
                    }
                }
            }
        }
    }
}
