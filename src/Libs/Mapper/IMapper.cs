/*
 * Name-keyed lookup and storage, with Find wrapping its result in an Option.
 */
namespace Libs.Mapper
{
    // ファイルを名前から探索を行うね
    public interface IMapper<T>
    {
        Option<T> Find(string name);

        void Store(string name, T instance);
        void Remove(string name);
    }
}
