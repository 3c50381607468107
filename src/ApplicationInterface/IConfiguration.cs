/*
 * Contract for a store of named values with an indexer, removal, existence and type lookup.
 */
using System;

namespace ApplicationInterface
{
	public interface IConfiguration
	{
		object this[string name] { get; set; }

		void Set(string name, object value);

		object Get(string name);

		void Remove(string name);

		Type Type(string name);

		bool Exists(string name);
	}
}
