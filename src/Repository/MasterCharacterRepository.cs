/*
 * Loads all characters from the "Characters" JSON resource once, at construction; a missing
 * resource gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using ElnoDex.Model.Master;

namespace ElnoDex.Repository
{
	public class MasterCharacterRepository : JsonRepository<Characters>
	{
		List<Character> _characters ;

		public MasterCharacterRepository()
		{
			_characters = 
			base.Find(0).map(e => ToList(e.characters)).getOrElse(Default());
		}
		
		private List<Character> Default()
		{
			return new List<Character>();
		}
		
		private List<Character> ToList(Character[] characters)
		{
			return characters.ToList();
		}

		protected override string JsonFileName(int id)
		{
			return "Characters";
		}
		
		/// <summary>
		/// This returns the element, not an Option, so an id that is not found yields the type's
		/// default value. When ids repeat, the first match wins.
		/// </summary>
		public new Character Find(int id)
		{
			return _characters.FirstOrDefault(e => e.id == id);
		}
		
		public List<Character> All()
		{
			return _characters;
		}
	}
}
