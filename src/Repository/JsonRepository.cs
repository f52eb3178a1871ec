/*
 * A base class for read-only repositories that load one JSON resource through ResourceJsonMapper.
 * A subclass names the file, and Find(int) puts the Json resource directory in front of that name.
 */
using Libs;
using Libs.Mapper;

namespace ElnoDex.Repository
{
	public abstract class JsonRepository<T>
	{
		protected JsonRepository()
		{
		}

		protected abstract string JsonFileName(int id);

		readonly IMapper<T> _mapper = new ResourceJsonMapper<T>();

		public Option<T> Find(int id)
		{
			return Find(StaticFileName(id));
		}

		/// <summary>
		/// The name is passed to the mapper unchanged, with no directory added.
		/// </summary>
		public Option<T> Find(string name)
		{
			return _mapper.Find(name);
		}

		private string StaticFileName(int id)
		{
			return ResourceManager.GetDirectoryPath(ResourceManager.eFileType.Json) + "/" + JsonFileName(id);
		}
	}
}
