/*
 * Holds the user settings as an option loaded once through the mapper from a file under the
 * persistent data path; GetInstance lazily creates one shared JSON-backed instance.
 */
using ElnoDex.Model.SaveData;
using Libs;
using Libs.Mapper;
using UnityEngine;

namespace ElnoDex.Repository.SaveData
{
	public sealed class UserDataRepository
	{
		private static UserDataRepository _instance;

		private IMapper<UserData> _mapper;

		private Option<UserData> _setting;

		public UserDataRepository(IMapper<UserData> mapper)
		{
			_mapper = mapper;
			_setting = mapper.Find(this.FileName());
		}

		public static UserDataRepository GetInstance()
		{
			return _instance ?? (_instance = new UserDataRepository(new JsonMapper<UserData>()));
		}

		public Option<UserData> Find()
		{
			return _setting;
		}

		public bool Exist()
		{
			return Find().nonEmpty;
		}

		private string FileName()
		{
			return Application.persistentDataPath + "/Settings";
		}

		public void Store(UserData setting)
		{
			// The cache is set before writing, so Find and Exist reflect the new value at once.
			_setting = Option.some(setting);
			_mapper.Store(this.FileName(), setting);
		}

		public void Remove()
		{
			// The cached option stays, so Exist keeps its value after the file is removed.
			_mapper.Remove(this.FileName());
		}
	}
}
