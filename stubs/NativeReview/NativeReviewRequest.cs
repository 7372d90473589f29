// Stand-in for the native in-app review plugin (NativeReviewRequest.RequestReview): no store review sheet exists here,
// so nothing is shown; the request is logged.
using UnityEngine;

public static class NativeReviewRequest
{
	public static void RequestReview()
	{
		Debug.Log("NativeReviewRequest: no store review sheet here; request ignored");
	}
}
