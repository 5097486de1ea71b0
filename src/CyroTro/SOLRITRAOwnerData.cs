namespace CyroTro
{
	/// <summary>
	/// Junta os dados do dono (filtro fixo, registro mestre, nome da action...) passados aos
	/// servidores: um object[] com os itens na ordem em que foram juntados.
	/// </summary>
	public static class SOLRITRAOwnerData
	{
		public static object Pack(object packed, object item)
		{
			if (packed == null)
				return new object[] { item };
			object[] items = packed as object[];
			if (items == null)
				return new object[] { packed, item };
			object[] result = new object[items.Length + 1];
			items.CopyTo(result, 0);
			result[items.Length] = item;
			return result;
		}
	}
}
