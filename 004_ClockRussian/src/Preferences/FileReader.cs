using System;
using System.IO;

/// <summary>
/// Чтение двоичного файла
/// </summary>
internal class FileReader : BinaryReader
{
	public FileReader(string path)
		: base(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
	{
	}

	/// <summary>
	/// Остались непрочитанные данные
	/// </summary>
	public bool CanRead
	{
		get { return BaseStream.Position < BaseStream.Length; }
	}

	/// <summary>
	/// Сумма байтов файла
	/// </summary>
	public uint GetMedia()
	{
		uint sum = 0;
		BaseStream.Position = 0;
		for (int b; (b = BaseStream.ReadByte()) >= 0; )
			sum = (sum << 1 | sum >> 31) ^ (uint)b;
		return sum;
	}
}

/// <summary>
/// Запись двоичного файла
/// </summary>
internal class FileWriter : BinaryWriter
{
	public FileWriter(string path)
		: base(new FileStream(path, FileMode.Create, FileAccess.Write))
	{
	}
}
