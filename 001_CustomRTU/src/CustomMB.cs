namespace CustomRTU
{
}
