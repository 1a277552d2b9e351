namespace CallQViewer
{
    // What the show caller is saying, so that it knows what to do when the speech completes.
    enum CQSpeechCommand { INIT, STANDBY, THANKYOU, GOSTART, GOGO };
}
