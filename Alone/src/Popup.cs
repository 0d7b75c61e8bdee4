/*
 * Shows body text in a dialog framed by the PopupOutlineNinePatch image, adding the inputs in the
 * order given.
 */
using PixelEngine;

namespace Alone
{
    public class Popup : InputDialog
    {
        public Popup(string bodyText, params DialogInput[] inputs) : 
            base(PixGame.Instance.GetImage("PopupOutlineNinePatch"), new TextBlock(bodyText))
        {
            foreach (DialogInput input in inputs)
                AddInput(input);
        }
    }
}
