/*
 * Defines the vendor JSON media-type strings for the four custom dictionary sync payload kinds:
 * server ID, down, up and a single word.
 */
using System;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
	public static class SyncContentType
	{
		public const String ServerId = "application/vnd.lorvinix.sync.customdictionary.serverid+json";
		public const String Down = "application/vnd.lorvinix.sync.customdictionary.down+json";
		public const String Up = "application/vnd.lorvinix.sync.customdictionary.up+json";
		public const String DictionaryWord = "application/vnd.lorvinix.sync.customdictionary.word+json";
	}
}
