/*
 * Base for loader screens that sets a named child's sprite, looked up in the common asset
 * controller's shared instance.
 */
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.ui.d2
{
    public abstract class ZENMERIALoaderScreenController : LoaderScreenController {

		/// <summary>
		/// Forwards to the base helper on this screen's own transform; aspect preservation is on by
		/// default.
		/// </summary>
		protected void setSprite(string name, string sprite, bool preserveAspect = true) {
			base.setChildSprite(transform, name, CommonAssetController.ME, sprite, preserveAspect);
		}
    }
}
