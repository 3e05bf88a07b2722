/*
 * Ties an AR target to a group of models. Start registers this object as the event handler of the
 * assigned trackable, or of one found on the same object. When the status becomes detected,
 * tracked or extended-tracked, the model group is moved under this object and shown. Any other
 * status hides the group and closes the ModelControl5 rotate controls. While the horizontal
 * measure UI is open, the focus mask is hidden on found and shown on lost, unless the new-model,
 * new-size or first-tips mask is active.
 */
using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour,
                                                ITrackableEventHandler

    {
        #region PRIVATE_MEMBER_VARIABLES

		/// <summary>
		/// Trackable whose state changes drive this handler; if left unassigned, Start looks for
		/// one on this object.
		/// </summary>
		public TrackableBehaviour mTrackableBehaviour;
		/// <summary>
		/// Model group toggled on tracking changes; both tracking methods use it without a null
		/// check, so it must be assigned.
		/// </summary>
		public GameObject modellist;
        #endregion // PRIVATE_MEMBER_VARIABLES



        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
        {
			
				// Set before registration, even when no trackable is found.
				ARInterface.init_image_target_already = true;
				Debuger.Log("start track "+this.gameObject.name);
			if (mTrackableBehaviour != null)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);

			}
			else
			{
				Debuger.Log("mTrackableBehaviour is null!");
				// Fallback used only when nothing was assigned; if this also yields null, no
				// events will ever arrive.
				mTrackableBehaviour = this.GetComponent<TrackableBehaviour>();
				if(mTrackableBehaviour==null)
				{
					Debuger.Log("mTrackableBehaviour is still null!");
				}
			else
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);

			}
			}

        }

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS



        #region PUBLIC_METHODS



        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // EXTENDED_TRACKED counts as found, so the models stay shown in that state.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();

                Debuger.Log("OnTrackingFound!!!");
            }
            else
            {
                OnTrackingLost();
				// The press flags are cleared only when the rotate UI is active in the hierarchy.
				if(ModelControl5.instance!=null)
				{
					if(ModelControl5.instance.controlRotateUi!=null&&ModelControl5.instance.controlRotateUi.activeInHierarchy)
					{
						if (ModelControl5.instance != null)
						{
							ModelControl5.instance.controlRotateUi.SetActive(false);
							ModelControl5.instance.isLeftPressed = false;
							ModelControl5.instance.isRightPressed = false;
						}
					}
				}
				Debuger.Log("OnTrackingLost!!!"); 
               
            }
        }

        #endregion // PUBLIC_METHODS



        #region PRIVATE_METHODS


        private void OnTrackingFound()
        {
            
                Debuger.Log("Trackable " + mTrackableBehaviour.TrackableName +
                               " found");

				// Parenting under the target makes the models move with it.
				modellist.transform.parent = this.gameObject.transform;
				modellist.SetActive(true);
			
					// The focus mask is only touched while the horizontal measure UI is active.
					if (MainUI.instance != null&&MainUI.instance.Horizontal_Measure_UI.activeSelf)
					{
						if (ARInterface.instance.Model_foucus_Mask != null)
						{
							ARInterface.instance.Model_foucus_Mask.SetActive(false);
						}
						Debuger.Log("Trackable " + mTrackableBehaviour.TrackableName +
								  " found");

					}

        }


        private void OnTrackingLost()
        {
            Debuger.Log("Trackable " + mTrackableBehaviour.TrackableName + " not found"); ;

				modellist.SetActive(false);

				// Showing the focus mask also needs the new-model and new-size masks inactive.
				if (MainUI.instance != null &&MainUI.instance.Horizontal_Measure_UI.activeSelf && !ARInterface.instance.New_model_mask.gameObject.activeSelf && !ARInterface.instance.New_size_mask.gameObject.activeSelf)
				{
					if (ARInterface.instance.Model_foucus_Mask != null && !ARInterface.instance.First_tips_mask.activeSelf)
					{
						if (ARInterface.instance.First_tips_mask.activeSelf)
						{
							Debuger.Log("ddd");
						}
						else
						{
							ARInterface.instance.Model_foucus_Mask.SetActive(true);
						}
					}
					Debuger.Log("Trackable " + mTrackableBehaviour.TrackableName + " not found"); ;


				}

		}

		
        #endregion // PRIVATE_METHODS
    }
}
