using NationalInstruments.TestStand.Interop.API;

namespace UpdateVICalls
{
	/// <summary>
	/// A class to help with language support
	/// </summary>
	public class Translator
	{
		private Engine mEngine;
		private string mResourceCategory;

		/// <summary>
		/// Initializes a new instance of the <see cref="Translator"/> class.
		/// </summary>
		/// <param name="engine">The engine.</param>
		/// <param name="category">The category.</param>
		public Translator(Engine engine, string category)
		{
			// Only the one-argument Translate and ResourceStringCategory read this category; the
			// other overloads take their own.
			mEngine = engine;
			mResourceCategory = category;
		}

		/// <summary>
		/// Gets the engine
		/// </summary>
		public Engine Engine => mEngine;

		/// <summary>
		/// Drop-in replacement of TestStand's Engine.GetResourceString. Gets the value of a key in the language-neutral localized string resource file.
		/// </summary>
		/// <param name="text">Specifies the key to read from the resource file.</param>
		/// <param name="defaultString">Specifies a value to return if the key does not exist.</param>
		/// <param name="category">Specifies the category of the resource in which to look.</param>
		/// <returns>
		/// Returns a localized string from the language-neutral resource file or the specified default string if the key name does not exist in the resource file.
		/// </returns>
		public string Translate(string text, string category, string defaultString)
		{
			// A null key or category skips the engine and returns defaultString unchanged, so a
			// null key passed through the overloads below returns null.
			if (category != null && text != null)
			{
				// GetResourceString requires the moniker out value, but it is ignored here.
				object moniker;
				return Engine.GetResourceString(category, text, defaultString, out moniker);
			}
			return defaultString;
		}

		/// <summary>
		/// Drop-in replacement of TestStand's Engine.GetResourceString. Gets the value of a key in the language-neutral localized string resource file.
		/// </summary>
		/// <param name="text">Specifies the key to read from the resource file.</param>
		/// <param name="category">Specifies the category of the resource in which to look.</param>
		/// <returns>
		/// Returns a localized string from the language-neutral resource file or the key itself if the key name does not exist in the resource file.
		/// </returns>
		public string Translate(string text, string category)
		{
			// The key doubles as the default, so a missing resource returns the key text itself.
			return Translate(text, category, text);
		}

		/// <summary>
		/// Drop-in replacement of TestStand's Engine.GetResourceString. Gets the value of a key in the language-neutral localized string resource file.
		/// </summary>
		/// <param name="text">Specifies the key to read from the resource file.</param>
		/// <returns>
		/// Returns a localized string from the language-neutral resource file or the key itself if the key name does not exist in the resource file.
		/// </returns>
		public string Translate(string text)
		{
			// Uses the category given to the constructor; if that was null, every key comes back
			// untranslated.
			return Translate(text, mResourceCategory, text);
		}

		/// <summary>
		/// Gets the category used by the <see cref="Translate(System.String)"/> method.
		/// </summary>
		/// <value>
		/// The resource string category.
		/// </value>
		public string ResourceStringCategory => mResourceCategory;
	}
}
