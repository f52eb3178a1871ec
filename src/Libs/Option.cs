using System;

namespace Libs
{
    /// <summary>
    /// Builds options. bind turns a value that may be null into an option, so a null gives empty.
    /// </summary>
    public static class Option
    {
        public static Option<T> some<T>(T value)
        {
            return new Option<T>(value, true);
        }

        public static Option<T> empty<T>()
        {
            return new Option<T>(default(T), false);
        }

        public static Option<T> bind<T>(this T valueOrNull)
        {
            return valueOrNull == null ? empty<T>() : some(valueOrNull);
        }
    }

    /// <summary>
    /// A value that may be absent. get throws on empty, so callers check isEmpty first.
    /// </summary>
    public class Option<T>
    {
        private readonly T _value;
        private readonly bool _hasValue;

        internal Option(T value, bool hasValue)
        {
            _value = value;
            _hasValue = hasValue;
        }

        public bool isEmpty
        {
            get { return !_hasValue; }
        }

        public bool nonEmpty
        {
            get { return _hasValue; }
        }

        public T get
        {
            get
            {
                if (!_hasValue)
                    throw new InvalidOperationException("Option is empty");
                return _value;
            }
        }

        public void forEach(Action<T> f)
        {
            if (_hasValue)
                f(_value);
        }

        public Option<U> map<U>(Func<T, U> f)
        {
            return _hasValue ? Option.some(f(_value)) : Option.empty<U>();
        }

        public T getOrElse(T other)
        {
            return _hasValue ? _value : other;
        }

        public bool exists(Func<T, bool> f)
        {
            return _hasValue && f(_value);
        }
    }
}
