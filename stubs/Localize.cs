/*
 * Stand-in for the localisation plug-in's Localize component: it keeps its term and shows the term
 * itself (no translation tables) on its object's label.
 */
using UnityEngine;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		[SerializeField] string mTerm = string.Empty;
		public string Term { get { return mTerm; } }

		public void SetTerm(string primary) { SetTerm(primary, null); }
		public void SetTerm(string primary, string secondary)
		{
			mTerm = primary;
			UILabel label = GetComponent<UILabel>();
			if (label != null) label.text = primary;
		}
	}
}
