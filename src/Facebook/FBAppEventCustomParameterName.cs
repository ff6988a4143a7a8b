/*
 * String constants holding the names of custom parameters attached to Facebook app events.
 */
using UnityEngine;

namespace Facebook
{
	public class FBAppEventCustomParameterName
	{
		public const string BeginerStep = "Beginer Step";
		public const string BeginerFlag = "Beginer Flag";
		public const string CashFlowResponse = "Cash Flow Response";
	}
}
