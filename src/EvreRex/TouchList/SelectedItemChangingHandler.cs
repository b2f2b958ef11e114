/*
 * Declares the handler for a selection change in progress, which receives the index in
 * IndexEventArgs.
 */
namespace EvreRex.TouchList
{
    public delegate void SelectedItemChangingHandler(object sender, IndexEventArgs e);

}
