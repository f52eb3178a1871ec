/*
 * Maps int keys to struct values through two parallel lists that always share positions: a key's
 * position in _indices is its value's position in _datas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ElnoDex.Repository
{
	public class Repository<T> where T : struct
	{
		private readonly List<int> _indices;
		private readonly List<T> _datas;

		protected Repository()
		{
			_indices = new List<int>();
			_datas = new List<T>();
		}

		// 指定位置にデータを追加
		public bool AddData(int index, ref T instance)
		{
			// 該当indexが既にあったらfalse
			if (_indices.Contains(index)) {
				// Here the stored instance is a copy of the struct, because T is a value type.
				return false;
			}

			_indices.Add(index);
			_datas.Add(instance);

			return true;
		}

		// 全データ消去
		public void Clear()
		{
			_indices.Clear();
			_datas.Clear();
		}

		// 指定位置データの消去
		public void Remove(int index)
		{
			// A key that is not present gives IndexOf -1, and RemoveAt(-1) throws
			// ArgumentOutOfRangeException.
			int targetIndex = _indices.IndexOf(index);
			_datas.RemoveAt(targetIndex);
			_indices.RemoveAt(targetIndex);
		}

		// 指定位置にデータが存在しているかの確認
		public bool Contains(int index)
		{
			return _indices.Contains(index);
		}


		// 指定位置のデータを所得する
		public T Find(int index)
		{
			// As in Remove, a missing key gives position -1, and the indexer throws.
			int position = _indices.IndexOf(index);
			return _datas[position];
		}

		/// <summary>
		/// propertyName must name a public field that holds an int. A property, a missing name or
		/// another type makes the lambda throw.
		/// </summary>
		public List<T> FindByPropertyValue(string propertyName, int value)
		{
			var fieldInfo = typeof(T).GetField(propertyName);

			return _datas.Where(data => (int)fieldInfo.GetValue(data) == value).ToList();
		}
	}
}
