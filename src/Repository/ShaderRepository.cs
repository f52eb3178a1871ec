/*
 * Finds Unity shaders by the name of a PuzzleShader value through one lazily created instance,
 * which also keeps a name-keyed shader map that Clear and Remove act on.
 */
using System.Collections.Generic;
using UnityEngine;

using ElnoDex.Model;

namespace ElnoDex.Repository
{
    public class ShaderRepository
    {
        protected readonly Dictionary<string, Shader> _shaderMap;

        protected static ShaderRepository _instance;
        protected ShaderRepository()
        {
            _shaderMap = new Dictionary<string, Shader>();
        }
        public static ShaderRepository GetInstance()
        {
            if( _instance == null )
            {
                _instance = new ShaderRepository();
            }
            return _instance;
        }

        /// <summary>
        /// Each call passes the enum's name to Shader.Find, so Unity must know the shader under
        /// exactly that name; the map is not read here.
        /// </summary>
        public virtual Shader GetShader( PuzzleShader puzzleShader )
        {
            return Shader.Find( puzzleShader.ToString() );
        }

        public void Clear()
        {
            _shaderMap.Clear();
        }

        public void Remove( PuzzleShader puzzleShader )
        {
            _shaderMap.Remove( puzzleShader.ToString() );
        }
    }
}
