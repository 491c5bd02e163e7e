/*
 * Holds seven string settings, stored exactly as assigned with no parsing, validation or defaults.
 * Every property is a plain pass-through to its own field, so the object keeps no rules between
 * settings and consumers must interpret null or empty values themselves.
 */
using System.Runtime.CompilerServices;

namespace MegaPart
{
    public class MyOption
    {
        /// <summary>
        /// Nothing is initialized here, so every property reads null until a caller assigns it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyOption()
        {
        }

        // --- backing fields
        private string _format, _range, _version, _color, _dpi, _merge, _folder;

        public string Format
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _format;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _format = value;
        }

        public string Range
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _range;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _range = value;
        }

        public string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _version;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _version = value;
        }

        public string Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _color;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _color = value;
        }

        /// <summary>
        /// Kept as text rather than a number, so any numeric conversion and its failure handling
        /// happen where the value is used.
        /// </summary>
        public string Dpi
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _dpi;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _dpi = value;
        }

        /// <summary>
        /// Stored as text like the others, so any yes/no meaning is up to the code that reads it.
        /// </summary>
        public string Merge
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _merge;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _merge = value;
        }

        /// <summary>
        /// No path checks are made; the string is returned exactly as it was set.
        /// </summary>
        public string Folder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _folder;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _folder = value;
        }


    }
}
