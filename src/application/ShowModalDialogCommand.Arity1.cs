/*
 * Shorthand for the modal dialog show command, with DefaultModalUserAction as the user action
 * type.
 */
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;
using Logger = UnityEngine.Logger;

namespace fenlevio.application {
	public class ShowModalDialogCommand<TDialogRoot> : ShowModalDialogCommand<TDialogRoot, DefaultModalUserAction> 
		where TDialogRoot : ModalSceneRoot<DefaultModalUserAction> { }
}
