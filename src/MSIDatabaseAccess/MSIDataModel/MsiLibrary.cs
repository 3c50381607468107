/*
 * Wraps the native libmsi calls used by ModelManager: opening or creating a database, running SQL
 * statements, committing and releasing handles. Each wrapper starts with a zero error pointer,
 * passes it by reference and hands the result to Check, which turns a failure into an IOException
 * carrying the GError message and frees that error.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace MSIDatabaseAccess.MSIDataModel
{
	/// <summary>Calls into libmsi, the Windows Installer database library of msitools.</summary>
	internal static class MsiLibrary
	{
		/// <summary>
		/// Shared-library names for libmsi and the GLib and GObject libraries it builds on.
		/// </summary>
		private const string Msi = "libmsi.so.0";
		private const string GLib = "libglib-2.0.so.0";
		private const string GObject = "libgobject-2.0.so.0";

		/// <summary>Flag of OpenDatabase: starts a new empty database.</summary>
		internal const uint Create = 2;

		/// <summary>
		/// Mirrors GLib's GError layout (domain quark, code, message) so the message pointer can be
		/// read.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct GError
		{
			public uint Domain;
			public int Code;
			public IntPtr Message;
		}

		[DllImport(Msi)]
		private static extern IntPtr libmsi_database_new(string path, uint flags, string persist, ref IntPtr error);

		[DllImport(Msi)]
		private static extern bool libmsi_database_commit(IntPtr database, ref IntPtr error);

		[DllImport(Msi)]
		private static extern IntPtr libmsi_query_new(IntPtr database, string query, ref IntPtr error);

		[DllImport(Msi)]
		private static extern bool libmsi_query_execute(IntPtr query, IntPtr record, ref IntPtr error);

		[DllImport(Msi)]
		private static extern bool libmsi_query_close(IntPtr query, ref IntPtr error);

		[DllImport(GObject)]
		private static extern void g_object_unref(IntPtr instance);

		[DllImport(GLib)]
		private static extern void g_error_free(IntPtr error);

		/// <summary>Opens the database at path; its commits write to the same path.</summary>
		internal static IntPtr OpenDatabase(string path, uint flags)
		{
			// Stays zero unless the library reports an error.
			var error = IntPtr.Zero;
			// A null persist argument is passed to the library unchanged.
			IntPtr database = libmsi_database_new(path, flags, null, ref error);
			Check(database != IntPtr.Zero, error, "not an MSI database");
			return database;
		}

		internal static void Commit(IntPtr database)
		{
			var error = IntPtr.Zero;
			Check(libmsi_database_commit(database, ref error), error, "the database cannot be written");
		}

		internal static void Execute(IntPtr database, string sql)
		{
			var error = IntPtr.Zero;
			IntPtr query = libmsi_query_new(database, sql, ref error);
			// A failed query creation throws before the try, so there is no query object to unref.
			Check(query != IntPtr.Zero, error, "invalid query: " + sql);
			try
			{
				Check(libmsi_query_execute(query, IntPtr.Zero, ref error), error, "query failed: " + sql);
				// The close result is ignored; only the error pointer decides failure.
				libmsi_query_close(query, ref error);
				Check(error == IntPtr.Zero, error, "query failed: " + sql);
			}
			finally
			{
				// Unrefs the query whether execution succeeded or threw.
				g_object_unref(query);
			}
		}

		internal static void Release(IntPtr instance)
		{
			g_object_unref(instance);
		}

		/// <summary>Throws, with the library's message when it gave one, unless success.</summary>
		private static void Check(bool success, IntPtr error, string failure)
		{
			if (success)
				return;
			var message = failure;
			// Without a GError the message is just the failure text.
			if (error != IntPtr.Zero)
			{
				var gerror = (GError)Marshal.PtrToStructure(error, typeof(GError));
				message += ": " + Marshal.PtrToStringAnsi(gerror.Message);
				// The error is freed once its message has been copied into a managed string.
				g_error_free(error);
			}
			throw new IOException(message);
		}
	}
}
