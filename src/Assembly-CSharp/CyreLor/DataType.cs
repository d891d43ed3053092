namespace CyreLor
{
    /// <summary>
    /// Тип записи данных в словаре конфига; цена ресурсом лежит в ReferenceType.Prices.
    /// </summary>
    public enum DataType
    {
        PriceResource = (int)ReferenceType.Prices
    }
}
