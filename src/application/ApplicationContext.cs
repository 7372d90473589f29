/*
 * Supplies the controllers for the application-level context: the constructor hands the given
 * ContextView to the base class with null as its second argument, and CreateControllers returns a
 * new list of eight controller instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.applicationlauncher;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using Object = UnityEngine.Object;

namespace fenlevio.application {
    public class ApplicationContext : BaseControllerContext, IInjectable {
        public ApplicationContext(ContextView view) : base(view, null) {
        }

        /// <summary>
        /// Builds fresh controller instances on every call, in the order they are added to the
        /// list.
        /// </summary>
        protected override List<BaseController> CreateControllers() {
            List<BaseController> result = new List<BaseController>();

            result.Add(new ApplicationController());
            result.Add(new FacebookController());
            result.Add(new LivesController());
            result.Add(new LocalNotificationsController());
            result.Add(new LifeRequestsController());
            result.Add(new UserDataController());
            result.Add(new MonotonicTimeController());
            result.Add(new QuestController());

            return result;
        }
    }
}
