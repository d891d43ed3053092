using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Главный интерфейс: страницы, сообщения и корень элементов.
    /// </summary>
    public interface IUI : IStatic, ISender
    {
        float K { get; }

        Vector2 ReferencedResolution { get; }

        Transform Root { get; }

        /// <summary>
        /// Page shown now; ItemSlot asks for pages by sending Message.RequestPage.
        /// </summary>
        Page CurrentPage { get; }
    }
}
