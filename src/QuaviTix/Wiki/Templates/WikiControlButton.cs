using System.Web.UI;
using System.Web.UI.WebControls;
using QuaviTix.Common;
using QuaviTix.Common.Exceptions;

namespace QuaviTix.Wiki.Templates
{
    /// <summary>
    /// Pairs the control that gets added to the page with the button found inside it, so callers
    /// can add the whole template but wire events to the button alone.
    /// </summary>
    internal class WikiControlButton
    {
        public Control RootControl { get; private set; }
        public IButtonControl ButtonControl { get; private set; }

        /// <summary>
        /// Initialises a new instance of the <see cref="WikiControlButton"/> class.
        /// </summary>
        /// <param name="rootControl">The root control.  This is the topmost control to be added to the parent control's Controls collection.</param>
        /// <param name="buttonControl">The button control.</param>
        public WikiControlButton(Control rootControl, IButtonControl buttonControl)
        {
            RootControl = rootControl;
            ButtonControl = buttonControl;
        }

        /// <summary>
        /// With no template supplied, WikiDefaultButtonTemplate is used. Throws
        /// MissingControlException if no control with BUTTON_CONTROL_ID exists, or if that control
        /// is not an IButtonControl.
        /// </summary>
        public static WikiControlButton GetFromTemplate(ITemplate suppliedButtonTemplate = null)
        {
            Control controlButtonRoot = new Control();
            ITemplate buttonTemplate = suppliedButtonTemplate ?? new WikiDefaultButtonTemplate();
            buttonTemplate.InstantiateIn(controlButtonRoot);

            Control buttonControl = WebUtilities.FindControlRecursive(controlButtonRoot, WikiController.BUTTON_CONTROL_ID);
            if (buttonControl == null || !(buttonControl is IButtonControl))
            {
                throw new MissingControlException(WikiController.BUTTON_CONTROL_ID, typeof(IButtonControl), "button template");
            }

            buttonControl.ID = string.Empty;  // Prevents duplicate IDs from forming when the page is reloaded after an action.

            return new WikiControlButton(controlButtonRoot, (IButtonControl)buttonControl);
        }
    }
}
