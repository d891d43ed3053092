namespace CyreLor {
    /// <summary>
    /// Чтение значения, которое анимирует твин (как DOGetter у DOTween).
    /// </summary>
    public delegate T CyreLorGetter<out T>();
}
