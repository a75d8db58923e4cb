/*
 * Event type carrying product info; it declares no members itself.
 */
using Devart.Shell;

namespace ProductEvents
{
	internal class ProductInfoEvent : CompositePresentationEvent<IProductInfo>
	{
	}
}
