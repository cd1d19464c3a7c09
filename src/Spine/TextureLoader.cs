/*
 * Loads an atlas page's texture from a path; Unload receives the texture as a plain object.
 */
using System;

namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, String path);
		void Unload (object texture);
	}
}
