/*
 * Gives document-side names to Framework key constants, so each name equals its Framework value.
 */
using com.zallatix.client;

namespace com.zallatix.doc {

	/// <summary>
	/// Property keys of the relationship and parent bar elements.
	/// </summary>
	public abstract class Key {
		public const int FOREGROUND = Framework.KEY_DRAW, PEDIGREE_THICK = Framework.KEY_EMPHASIZE, FORK = Framework.KEY_PARENTSTYLE;
		public const int RELATIONSHIP = Framework.KEY_RELATIONSHIP, RELATIONSHIP_CONFLICT = Framework.KEY_RELATIONSHIP_CONFLICT;
		public const int RELATIONSHIP_CUT = Framework.KEY_RELATIONSHIP_CUT;
		/// <summary>
		/// Front and back parenthood map to Framework's left and right relationship keys.
		/// </summary>
		public const int PARENTHOOD_FRONT = Framework.KEY_RELATIONSHIP_LEFT, PARENTHOOD_BACK = Framework.KEY_RELATIONSHIP_RIGHT;
	}

}
