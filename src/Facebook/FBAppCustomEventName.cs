/*
 * String constants holding the names of custom Facebook app events, grouped into new and
 * miscellaneous sections.
 */
using UnityEngine;

namespace Facebook
{
	public class FBAppCustomEventName
	{
		#region New
		public const string AchievedPlayerLevel = "Player Levels Achieved";
		public const string AchievedDragonLevel = "Dragon Levels Achieved";
		#endregion

		#region Etc
		public const string PurchaseFail = "Purchase Fail";
		#endregion
	}
}
